/*
 * Chooses which puzzle template this object's PuzzelAsigner gets. On start, a coroutine waits
 * until onlineGUI is initialised, then decrypts and parses the saved table list and takes the
 * Solution of the entry whose Grid equals tableSize as tableIndex. SetTableIndex then assigns the
 * matching template.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class OnlineLevelManager : MonoBehaviour
{
    public OnlineGUI onlineGUI;

    public GameObject[] tableTemplates;

    public int tableSize;

    public int tableIndex;

    void Start()
    {
        StartCoroutine("GetTableIndex");
    }
    public IEnumerator GetTableIndex()
    {
        while (!onlineGUI.guiInitated)
            yield return null;
        var onlineTables = PlayerPrefs.GetString("OnlL", "No Data Yet");
        // With nothing saved, tableIndex keeps its inspector value.
        if (onlineTables != "No Data Yet")
        {
            onlineTables = EncDec.refrence.DecryptRJ256(onlineTables);
            // The stored text uses single quotes, which JSON parsing needs as double quotes.
            onlineTables = onlineTables.Replace("'", "\"");
            var data = new JSONObject(onlineTables);
            data.GetField("Data", (tables) =>
            {
                foreach (var table in tables.list)
                {
                    table.GetField("Data", (grid) =>
                    {
                        // Field values come back quoted, so the quotes are stripped before
                        // int.Parse.
                        if (tableSize == int.Parse(grid.GetField("Grid").ToString().Replace("\"", string.Empty)))
                        {
                            tableIndex = int.Parse(grid.GetField("Solution").ToString().Replace("\"", string.Empty));
                            // Solution counts from one, so a Solution of 3 selects
                            // tableTemplates[2].
                            tableIndex--;
                        }

                    });
                }
            });
        }


        SetTableIndex();
        yield return null;
    }

    public void SetTableIndex()
    {

        GetComponent<PuzzelAsigner>().puzzel = tableTemplates[tableIndex];
    }

}
