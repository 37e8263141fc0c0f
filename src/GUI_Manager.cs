using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The zone's menus: the level scroll, the setting menu, the notes of the clue hint and the back
/// button, which closes an open level and leaves the zone otherwise.
/// </summary>
public class GUI_Manager : MonoBehaviour
{
    public static GUI_Manager refrence;

    public GameObject overSetting;
    public Sprite blockImage;
    public GameObject scrollMenu;
    public GameObject settingMenu;
    public GameObject notesPanel;
    public Button backButton;
    public LevelManager levelManager;

    void Awake()
    {
        refrence = this;
    }

    void Start()
    {
        ChangeBackButton();
    }

    public void ShowNotesHint()
    {
        notesPanel.SetActive(true);
    }

    public void DoNotShowScrollMenu()
    {
        scrollMenu.SetActive(false);
    }

    public void HideSettingMenu()
    {
        settingMenu.SetActive(false);
    }

    public void ChangeBackButton()
    {
        backButton.onClick.RemoveAllListeners();
        if (GameAttribute.refrence.levelStatus == 1)
        {
            backButton.onClick.AddListener(CloseLevel);
        }
        else
        {
            backButton.onClick.AddListener(levelManager.LoadMainMenu);
        }
    }

    public void CloseLevel()
    {
        PuzzelContainer.refrence.DestroyPuzzel();
        GameObject.FindGameObjectWithTag("GameController").GetComponent<Hints>().ResetRefrence();
        notesPanel.SetActive(false);
        scrollMenu.SetActive(true);
        if (WordController.refrence.solved)
        {
            levelManager.CheckForUnlockedLevels();
        }
    }
}
