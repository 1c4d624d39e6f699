/*
 * Keeps a per-type alert counter in an XML file so that repeated events are gathered into one
 * notification. RegisterAlert finds or creates the Alert node for a type, then either starts a
 * fresh event series or adds to the count, and saves. GetAlertsToSend picks nodes with pending
 * events whose last log date passes DateExceedsPeriod(1). RegisterAlertSend then zeroes the count
 * and stamps the log date, which holds back the next batch. The static helpers load the file from
 * the configured path, and ReadOrCreate also creates it when it is missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
public class XmlProductAlert : XmlFileBase
  {
  public XmlProductAlert(string filePath, XDocument doc) : base(filePath, doc)
    {
    } 
  public const string ndRoot = "Alerts";
  public const string ndAlert = "Alert";
  public const string attAlertType = "AlertType";
  public const string attAlertDesc = "AlertDesc";  
  public const string attLogType = "LogType";  
  public const string attEventCount = "EventCount";
  public const string attFirstEventDate = "FirstEventDate";
  public const string attLastLogDate = "LastLogDate";  

  public void RegisterAlert(enumAlertType alertType, string description, enumAlertLogType logType)
    {
    var node = GetOrCreateAlertNode(alertType);
    if (node == null) return; 
    // A freshly created node carries -1, and -1 is also used when the attribute is absent.
    var eventCount = XmlFileBase.GetIntAttribute(node, XmlProductAlert.attEventCount, -1);
    var dateLog = XmlFileBase.GetStringAttribute(node, XmlProductAlert.attLastLogDate, string.Empty);
    // A new series starts only when nothing is pending and the last log date passes the period
    // check; the first-event date, description and log type are then overwritten.
    var createNew = ((eventCount <= 0) && dateLog.DateExceedsPeriod(1));
    if (createNew)
      {
      var dateString = Lib.GetDateTimeString();
      SetStringAttribute(node, attFirstEventDate, dateString);
      SetStringAttribute(node, attAlertDesc, description);
      this.SetEnumAttribute(node, attLogType, logType);
      }
    // E.g. a new node holding -1 that starts a series gets 1, while a node holding 3 becomes 4.
    eventCount = createNew ? 1 : eventCount + 1;
    SetIntAttribute(node, attEventCount, eventCount);
    Save();
    }
  public List<AlertData> GetAlertsToSend()
    {
    var lijst = new List<AlertData>();  
    var nodes = GetChildNodes(ndAlert);
    foreach (var node in nodes)
      {
      var alertData = GetAlertDataFromNode(node);
      // Nodes without a known alert type or with no pending events are skipped.
      if (alertData != null && (alertData.EventCount > 0) && alertData.AlertType != enumAlertType.None)
        {
        if (alertData.LastLogDate.DateExceedsPeriod(1))
          {
          lijst.Add(alertData);
          }
        }
      }
    return lijst;  
    }
  public static void RegisterAlert(enumAlertType alertType, string description, enumAlertLogType logType, string rootOnwijsDirectory)
    {
    var xmlAlert = ReadOrCreate(rootOnwijsDirectory);
    if (xmlAlert != null)
      {
      xmlAlert.RegisterAlert(alertType, description, logType);
      }
    }
  public void RegisterAlertSend(AlertData data)
    {
    if (data == null) return;
    if (data.AlertType == enumAlertType.None) return;
    var node = GetAlertNode(data.AlertType);
    if (node == null) return; 
    // Nothing is reset when the data held no events, so the file is left untouched.
    if (data.EventCount > 0)
      {
      SetIntAttribute(node, attEventCount, 0);
      SetStringAttribute(node, attLastLogDate, Lib.GetDateTimeString());
      Save(); 
      }
    }
  private AlertData GetAlertDataFromNode(XElement node)
    {
    AlertData result = null;
    if (node != null)
      {
      var alertType = XmlFileBase.GetEnumAttribute<enumAlertType>(node, attAlertType, enumAlertType.None); 
      var logType = XmlFileBase.GetEnumAttribute<enumAlertLogType>(node, attLogType, enumAlertLogType.None); 
      var firstEvent = XmlFileBase.GetStringAttribute(node, attFirstEventDate, string.Empty); 
      var lastLog = XmlFileBase.GetStringAttribute(node, attLastLogDate, string.Empty); 
      var alertDesc = XmlFileBase.GetStringAttribute(node, attAlertDesc, string.Empty); 
      var eventCount = XmlFileBase.GetIntAttribute(node, attEventCount, -1);
      result = new AlertData(alertType, logType, firstEvent, lastLog, eventCount, alertDesc);
      }
    return result;
    }
  private XElement GetOrCreateAlertNode(enumAlertType alertType)
    {
    var result = GetAlertNode(alertType);
    if (result == null)
      {
      // New nodes get the Standard log type and the -1 count before any event is recorded.
      result = CreateChild(ndAlert);
      SetEnumAttribute(result, attAlertType, alertType);
      SetEnumAttribute(result, attLogType, enumAlertLogType.Standard);
      SetIntAttribute(result, attEventCount, -1);
      }
    return result;
    }
  private XElement GetAlertNode(enumAlertType alertType)
    {
    XElement result = null;  
    var nodes = GetChildNodes(ndAlert);
    if (nodes != null)
      {
      // The first node with a matching type is used; nodes without the type attribute count as
      // None.
      result = nodes.FirstOrDefault(x => XmlFileBase.GetEnumAttribute<enumAlertType>(x, attAlertType, enumAlertType.None) == alertType);
      }
    return result;
    }

  public static XmlProductAlert ReadOrCreate(string rootOnwijsDirectory)
    {
    XmlProductAlert result = null;
    var filePath = AppPars.IO.ProductAlertsFilePath(rootOnwijsDirectory);
    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
      {
      result = DoRead<XmlProductAlert>(filePath);
      }
    // Covers both a missing file and a read that returned null; the directory is created first so
    // the empty document has a place to be saved.
    if (result == null)
      {
      Lib.IO.CreateFileDir(filePath);
      result = DoCreateEmpty<XmlProductAlert>(ndRoot, filePath);
      }
    return result;
    }
  public static XmlProductAlert Read(string rootOnwijsDirectory)
    {
    XmlProductAlert result = null;
    var filePath = AppPars.IO.ProductAlertsFilePath(rootOnwijsDirectory);
    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
      {
      // Unlike ReadOrCreate, this returns null when the file does not exist.
      result = DoRead<XmlProductAlert>(filePath);
      }
    return result;
    }
  }
}
