/*
 * Fetches a level's leaderboard. Open shows a loading message, submits the player's highscore
 * through ServerController and reports it, and the reply callback parses the returned XML into
 * ScoreItem entries. ShowTable then replaces any earlier rows with newly instantiated ones and
 * sizes the content area to fit them. ScoreItem holds the text fields of one record, plus whether
 * that record belongs to this player.
 */
using CORE.UI;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RecordsDialog : JumpingDialog
{
  [SerializeField]
  private GameObject m_Content;
  [SerializeField]
  private GameObject m_TableTitle;
  [SerializeField]
  private Text m_LoadingMessage;
  [SerializeField]
  private GameObject m_TableRow;

  private List<RecordsTableRow> tableRows;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenRecordsDialog += open;
  }

  private void open(int levelNumber)
  {
    OpenDialog();
    m_LoadingMessage.gameObject.SetActive(true);
    m_Content.SetActive(false);
    int score = PlayerData.GetLevelHighscore(levelNumber);
    ServerController.Instance.StoreRecord(levelNumber, score, OnGetRecordsDone);
    ActionController.HighscoreSubmit.Invoke(levelNumber, score);
  }

  public void OnGetRecordsDone(bool hasConnection, string answer, int id)
  {

    // Without a connection nothing changes, so the loading message stays visible.
    if (hasConnection)
    {
      m_LoadingMessage.gameObject.SetActive(false);

      byte[] utf8 = Encoding.UTF8.GetBytes(answer);
      string unicode = System.Text.Encoding.UTF8.GetString(utf8);
      XDocument xDoc;
      // Because DTD processing is prohibited, a reply that contains a DTD makes the reader throw
      // instead of loading.
      XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
      using (XmlReader reader = XmlReader.Create(new StringReader(unicode), settings))
        xDoc = XDocument.Load(reader);
      // Each record element becomes one item, and a missing child element gives null text.
      // However, username must carry a selected attribute that Convert.ToBoolean accepts, such as
      // "true" or "False", or the parsing throws.
      List<ScoreItem> items = (from r in xDoc.Root.Elements("record")
                               select new ScoreItem
                               {
                                 Description = (string)r.Element("description"),
                                 Position = (string)r.Element("position"),
                                 Recordvalue = (string)r.Element("recordvalue"),
                                 Username = (string)r.Element("username"),
                                 IsMine = Convert.ToBoolean(r.Element("username").Attribute("selected").Value)
                               }).ToList();
      ShowTable(items);
    }
  }

  public void ShowTable(List<ScoreItem> records)
  {
    m_Content.SetActive(true);
    // Rows from an earlier opening are destroyed and the list is emptied before the new rows are
    // added.
    if (tableRows != null)
    {
      foreach (RecordsTableRow item in tableRows)
      {
        Destroy(item.gameObject);
      }
      tableRows.Clear();
    }
    else
      tableRows = new List<RecordsTableRow>();

    foreach (ScoreItem record in records)
    {
      GameObject go = Instantiate(m_TableRow, m_Content.transform.position, Quaternion.identity, m_Content.transform);

      RecordsTableRow row = go.GetComponent<RecordsTableRow>();
      row.SetValues(record.Position, record.Username, record.Description, record.Recordvalue, record.IsMine);
      tableRows.Add(row);
    }

    // The height is the row count times the row prefab's height, scaled by this dialog's vertical
    // scale, plus 6. For example, 10 rows of height 80 at scale 1 give 806.
    float height = tableRows.Count * m_TableRow.GetComponent<RectTransform>().rect.height * transform.localScale.y + 6f;
    m_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
    m_Content.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
  }

  protected override void OnDestroy()
  {
    ActionController.OpenRecordsDialog -= open;
    base.OnDestroy();
  }
}

public class ScoreItem
{
  public string Position { get; set; }
  public string Username { get; set; }
  public string Description { get; set; }
  public string Recordvalue { get; set; }
  public bool IsMine { get; set; }
}
