/*
 * Plain data types for one two-player match, nested as a record: RootObject pairs a Game with a
 * Table. The Game holds both players, the table, host and winner ids and a start time. The Table's
 * TableData wraps a JSONContent around the puzzle Data. The MonoBehaviour holds no state and only
 * scopes these classes, and Multiplyer_UI walks Game.Gamer1 or Gamer2 and
 * Table.TableData.JSONContent.Data.Solution on each open table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiplyerMatchData : MonoBehaviour
{
    [Serializable]
	public class Gamer1
	{
		public int ID {get;set;}
		public int Icon {get;set;}
		public int Experience {get;set;}
		public string UserName {get;set;}
	}
    [Serializable]
	public class Gamer2
	{
		public int ID {get;set;}
		public int Icon {get;set;}
		public int Experience {get;set;}
		public string UserName {get;set;}
	}
    [Serializable]
	public class Game
	{
		public int ID {get;set;}
		/// <summary>
		/// Gamer1 and Gamer2 are separate but identically shaped types, so code that wants the
		/// opponent must branch on which slot holds the local user.
		/// </summary>
		public Gamer1 Gamer1 {get;set;}
		public Gamer2 Gamer2 {get;set;}
		public int TableID {get;set;}
		public DateTime StartTime {get;set;}
		public int HostID {get;set;}
		public int WinnerID {get;set;}
	}
    [Serializable]
	public class Cell
	{
		public int cell {get;set;}
	}
    [Serializable]
	public class Word
	{
		public string word {get;set;}
	}
    [Serializable]
	public class Hint
	{
		public string hint {get;set;}
	}
    [Serializable]
	public class Data
	{
		public string Grid {get;set;}
		public int Solution {get;set;}
		public int CellCount {get;set;}
		public int WordCount {get;set;}
		public int id {get;set;}
		public List<Cell> Cells {get;set;}
		public List<Word> Words {get;set;}
		public List<Hint> Hints {get;set;}
	}
    [Serializable]
	public class JSONContent
	{
		public Data Data {get;set;}
		public DateTime GDate {get;set;}
	}
    [Serializable]
	public class TableData
	{
		public int ID {get;set;}
		public DateTime Date_Time {get;set;}
		public int GridSize {get;set;}
		public JSONContent JSONContent {get;set;}
	}
    [Serializable]
	public class Table
	{
		public TableData TableData {get;set;}
		public int GameID {get;set;}
		public bool Error {get;set;}
	}
    [Serializable]
	public class RootObject
	{
		public Game Game {get;set;}
		public Table Table {get;set;}
	}
}
