/*
 * Wraps each call to the package server's scripts in one static method, and every call follows the
 * same sequence. It builds the URL (mostly through flag.GetHttpsUrl), enables TLS 1.0 to 1.2
 * process-wide, builds the form fields with AppPars.Web, posts them with a fresh WebClient,
 * decodes the reply as UTF-8, scans it with CheckProofOfWork and parses it into a typed result.
 * Exceptions raised during the request or while parsing are caught inside each method and become
 * null, false, a negative number or an error object, so callers must check the return value. Most
 * query methods report a caught exception through StatusDispatcher.SendBug only when
 * FlagBase.TestNetwork(flag) returns true. The log, patch, system-info and alert senders always
 * report and call TestNetwork only for a WebException. Apart from the global ServicePointManager
 * setting and the two reply constants, no state is shared and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml.Linq;

namespace ObmeVia
{
  /// <summary>
  /// Holds no instance state: each request method creates and disposes its own WebClient, so no
  /// headers, credentials or query strings carry over from one call to the next.
  /// </summary>
  public static class WebQueries
  {
    #region constants

    /// <summary>
    /// The exact reply that SendPatchFile, SendSystemInfoLog and SendProductAlert accept as
    /// success; these methods treat any other body as a failure.
    /// </summary>
    public const string cReturnValueSuccess       = "success";
    /// <summary>
    /// The reply that DownloadRefSnapshot and DownloadSnapshot treat as a missing snapshot; it is
    /// compared against the whole decoded body, not searched for inside it.
    /// </summary>
    public const string cReturnValueNotFound      = "not found";

    #endregion

    #region Methods

    /// <summary>
    /// Uploads the local file at filePath to flag.UploadUpdateFileUrl. Unlike the other methods,
    /// the package fields travel in the URL query string and not in the request body, and a failure
    /// yields an error object built from the exception message instead of null.
    /// </summary>
    public static XmlQryUploadUpdateFile UploadUpdateFile(string fullPackageID, string packageVersion, string pathFromRoot, string filePath, FlagBase flag)
    {
      XmlQryUploadUpdateFile qryResult = null;
      // This is read before the try block, so a null flag throws to the caller rather than
      // producing an error result.
      string address = flag.UploadUpdateFileUrl;

      try
      {
        // SecurityProtocol is a process-wide ServicePointManager setting, so this assignment,
        // repeated in every request method, also governs any other HTTPS connection the process
        // opens afterwards.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataUploadUpdateFile(fullPackageID, packageVersion, pathFromRoot);

          // WebClient appends QueryString to the address, so these fields end up in the URL while
          // UploadFile sends the file itself as a multipart POST body.
          webClient.QueryString = queryPars;

          // save the response
          byte[] responseArray = webClient.UploadFile(address, filePath);
          // The body is decoded as UTF-8 whatever charset the server declares. A non-success HTTP
          // status never reaches this point, because WebClient throws a WebException for it, which
          // lands in the catch block.
          string resultString = Encoding.UTF8.GetString(responseArray);

          // The return value is ignored here: a marker in the reply is only logged, and the reply
          // is still parsed below.
          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryUploadUpdateFile.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        // Callers receive a result object carrying the exception message rather than null, so they
        // must inspect it for its error state instead of testing for null.
        qryResult = XmlQryUploadUpdateFile.CreateErr(exc.Message);
        // The bug is reported only when FlagBase.TestNetwork(flag) returns true; otherwise the
        // failure shows only in the returned result.
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Asks the update-info script about one package version for a service tag and parses the XML
    /// reply; it returns null after any request or parse exception.
    /// </summary>
    public static XmlQryPackageUpdateInfo GetUpdateInfo(string rootPackageID, string countryCode, string packageVersion, string servicetag, FlagBase flag)
    {
      XmlQryPackageUpdateInfo qryResult = null;
      // As in most request methods, the address is built outside the try block, so a null flag
      // throws to the caller instead of yielding null.
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathPackageUpdateInfo);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataPackageUpdateInfo(rootPackageID, countryCode, packageVersion, servicetag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          // Create receives the raw reply text; any exception it throws is caught below and turns
          // the result into null.
          qryResult = XmlQryPackageUpdateInfo.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Sends the snapshot XML, the release nodes text and the size as ordinary form fields, so the
    /// whole snapshot travels in a URL-encoded POST body rather than as a file upload.
    /// </summary>
    public static XmlQryUploadUpdateSnapshot UploadUpdateSnapshot(string rootPackageID, string countryCode, string packageVersion, string servicetag, string snapshotXml, string releaseNodes, long size,
                                                                  FlagBase flag)
    {
      XmlQryUploadUpdateSnapshot qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathUploadSnapshotUpdate);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataUploadSnapshotUpdate(rootPackageID, countryCode, packageVersion, servicetag, snapshotXml, releaseNodes, size);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryUploadUpdateSnapshot.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Posts only the package ID, country code and version, without a service tag, and parses the
    /// reply with XmlQryMergedApps.Create.
    /// </summary>
    public static XmlQryMergedApps GetMergedApps(string rootPackageID, string countryCode, string packageVersion, FlagBase flag)
    {
      XmlQryMergedApps qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathMergedApps);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataMergedApps(rootPackageID, countryCode, packageVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryMergedApps.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Follows the same three-field request as GetMergedApps against the seal-matches script; null
    /// signals any request or parse exception.
    /// </summary>
    public static XmlQrySealMatches GetSealMatches(string rootPackageID, string countryCode, string packageVersion, FlagBase flag)
    {
      XmlQrySealMatches qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathSealMatches);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataSealMatches(rootPackageID, countryCode, packageVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQrySealMatches.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Fetches registry file data for a package version; the reply is parsed by
    /// XmlQryAppRegs.Create and is null after any caught exception.
    /// </summary>
    public static XmlQryAppRegs GetRegFileData(string rootPackageID, string countryCode, string packageVersion, FlagBase flag)
    {
      XmlQryAppRegs qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathAppRegFiles);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataAppRegFiles(rootPackageID, countryCode, packageVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryAppRegs.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// The action value is passed to FormDataReleaseStep together with the package key, so one
    /// script serves every release step and the reply tells the caller how that step went.
    /// </summary>
    public static XmlQryReleaseStepAction ReleaseStepAction(string rootPackageID, string countryCode, string packageVersion, enumSpVarReleaseStep action, FlagBase flag)
    {
      XmlQryReleaseStepAction qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathReleaseStep);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataReleaseStep(rootPackageID, countryCode, packageVersion, action);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryReleaseStepAction.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Requests merge candidates for a package version using the same three fields as
    /// GetMergedApps, but against its own script and result type.
    /// </summary>
    public static XmlQryAppMerge GetAppMergeCandidates(string rootPackageID, string countryCode, string packageVersion, FlagBase flag)
    {
      XmlQryAppMerge qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathAppMergeCandidates);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataAppMergeCandidates(rootPackageID, countryCode, packageVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryAppMerge.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Fetches the registration data for a whole package version; failure handling is the same as
    /// the other query methods, with null and a bug report gated by TestNetwork.
    /// </summary>
    public static XmlQryPackageRegs GetPackageRegData(string rootPackageID, string countryCode, string packageVersion, FlagBase flag)
    {
      XmlQryPackageRegs qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathPackageRegs);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataPackageRegs(rootPackageID, countryCode, packageVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryPackageRegs.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Posts the release snapshot text as a form field along with the package key and service tag;
    /// the reply is parsed by XmlQryUploadReleaseSnapshot.Create.
    /// </summary>
    public static XmlQryUploadReleaseSnapshot UploadReleaseSnapshot(string rootPackageID, string countryCode, string packageVersion, string servicetag,
                                                                    string snapshotTekst, FlagBase flag)
    {
      XmlQryUploadReleaseSnapshot qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathUploadSnapshotRelease);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataUploadSnapshotRelease(rootPackageID, countryCode, packageVersion, servicetag, snapshotTekst);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryUploadReleaseSnapshot.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Downloads release information for a package version and service tag; the form is built by
    /// FormDataDownloadReleaseInfo and the reply parsed by XmlQryReleaseInfo.Create.
    /// </summary>
    public static XmlQryReleaseInfo GetReleaseInfo(string rootPackageID, string countryCode, string packageVersion, string servicetag, FlagBase flag)
    {
      XmlQryReleaseInfo qryResult = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathReleaseInfo);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataDownloadReleaseInfo(rootPackageID, countryCode, packageVersion, servicetag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryReleaseInfo.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Downloads one stored XML document selected by xmlStorage and materialises it as T. It
    /// returns default(T), which is null because T is a class, when the server reports empty, when
    /// the reply is not XML, or after any exception.
    /// </summary>
    public static T DownloadXml<T>(string rootPackageID, string countryCode, string packageVersion, string servicetag, enumXmlStorage xmlStorage, FlagBase flag) where T : XmlFileBase
    {
      T qryResult = default(T);
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathDownloadXml);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataDownloadXml(rootPackageID, countryCode, packageVersion, servicetag, xmlStorage);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          // ResultIsEmpty also returns true for a reply that is not well-formed XML, so such
          // replies yield default(T) with no exception and no bug report.
          if (!ResultIsEmpty(resultString))
            qryResult = XmlFileBase.DoCreateFromXml<T>(resultString, null);
        }
      }
      catch (Exception exc)
      {
        qryResult = default(T);
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Returns false only for a non-empty reply that parses as XML and whose root differs from the
    /// empty marker. Null, empty and unparsable input all count as empty, because result starts as
    /// true and the catch block leaves it unchanged.
    /// </summary>
    private static bool ResultIsEmpty(string responseFromServer)
    {
      bool result = true;

      if (!string.IsNullOrEmpty(responseFromServer))
      {
        try
        {
          XDocument doc = XDocument.Parse(responseFromServer);

          if (doc != null)
          {
            XElement element = doc.Root;
            if (element != null)
            {
              // The whole root element, tags and text, is serialised and passed through
              // RemoveAllWhiteSpace before the comparison, so an attribute or an extra child
              // element makes the reply count as non-empty.
              string s = element.ToString().RemoveAllWhiteSpace();
              result = Lib.IsGelijk(s, "<data><result>empty</result></data>");
            }
          }
        }
        catch
        {
        }
      }

      return result;
    }
  
    /// <summary>
    /// Queries the server at scriptInfo.HTTPAddress, using scriptInfo's user name and password, for
    /// the versions of one package. It returns null on any exception; otherwise it returns a fresh
    /// list holding what OnlineUpdateInfo.Create produced.
    /// </summary>
    public static List<OnlineUpdateInfo> GetPackageVersions(string packageID, string serviceTag, IScriptInfo scriptInfo, FlagBase flag)
    {
      List<OnlineUpdateInfo> result = new List<OnlineUpdateInfo>();
      string address = AppPars.Web.UrlGetPackageVersions(scriptInfo.HTTPAddress);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          // WebClient offers these credentials when the server asks for authentication; they are
          // not part of the posted form fields.
          webClient.Credentials = new NetworkCredential(scriptInfo.UserName, scriptInfo.PassWord);
          NameValueCollection serviceTemp = AppPars.Web.FormDataGetPackageVersions(packageID, serviceTag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", serviceTemp);
          string responseFromServer = Encoding.UTF8.GetString(responseArray);

          // Parsing happens before the marker check here, so a reply that makes Create or AddRange
          // throw is never logged by CheckProofOfWork.
          List<OnlineUpdateInfo> list = OnlineUpdateInfo.Create(responseFromServer, packageID);
          result.AddRange(list);
          CheckProofOfWork(responseFromServer, address, flag);
        }
      }
      catch (Exception)
      {
        // The exception is swallowed with no bug report and no network test, unlike the flag-based
        // query methods.
        result = null;
      }

      return result;
    }
    
    /// <summary>
    /// Requests a database snapshot for the package in updateKey. The script path is a literal here
    /// rather than coming from AppPars.Web, and failures are reported under the snapshot bug code.
    /// </summary>
    public static XmlQryDbSnapshot QryDbSnapshot(IPackageUpdateKey  updateKey, string serviceTag, enumSnapshotRequestType requestType, FlagBase flag)
    {
      XmlQryDbSnapshot qryResult = null;
      string address = flag.GetHttpsUrl("/script/php/db_snapshot.php");

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          // A PatchFile request sends a fixed version literal in place of updateKey.UpdateVersion;
          // every other request type sends the key's own update version.
          string updateVersion = (requestType == enumSnapshotRequestType.PatchFile) ? "999" : updateKey.UpdateVersion;
          NameValueCollection qryCollection = AppPars.Web.FormDataDbSnapshot(serviceTag, updateKey.PackageID, updateVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", qryCollection);
          string _resultString = Encoding.UTF8.GetString(responseArray);

          // The reply is parsed before the marker check, so a parse exception skips the log line
          // and goes straight to the catch block.
          qryResult = XmlQryDbSnapshot.Create(_resultString);
          CheckProofOfWork(_resultString, address, flag);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQuerySnapshot, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Makes the same kind of snapshot request against the monitor script, without the request-type
    /// switch, so the key's update version is always sent.
    /// </summary>
    public static XmlQryMonSnapshot QryMonSnapshot(IPackageUpdateKey updateKey, string serviceTag, FlagBase flag)
    {
      XmlQryMonSnapshot qryResult = null;
      string address = flag.GetHttpsUrl("/script/php/mon_snapshot.php");

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection qryCollection = AppPars.Web.FormDataMonSnapshot(serviceTag, updateKey.PackageID, updateKey.UpdateVersion);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", qryCollection);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryMonSnapshot.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQuerySnapshot, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Returns a tri-state result. It is true only when the whole reply is exactly "true" under
    /// ordinal, case-sensitive ==, false for any other reply (including "True" or "true" followed
    /// by a newline), and null when the request throws.
    /// </summary>
    public static bool? IsAllowedToUpdate(string serviceTag, FlagBase flag)
    {
      bool? isAllowedToUpdate = null;
      string address = flag.GetHttpsUrl("/script/php/db_updateenabled.php");
      
      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataUpdateEnabled(serviceTag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string _result = Encoding.UTF8.GetString(responseArray);

          isAllowedToUpdate = _result == "true";
          CheckProofOfWork(_result, address, flag);
        }
      }
      catch (Exception exc)
      {
        isAllowedToUpdate = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQuerySystemUpdateEnabled, string.Empty, exc, 1);
      }

      return isAllowedToUpdate;
    }

    /// <summary>
    /// Only the service tag is posted; the reply is parsed by XmlQryMonRequest.Create, and null
    /// means a caught exception.
    /// </summary>
    public static XmlQryMonRequest QryMonRequest(string serviceTag, FlagBase flag)
    {
      XmlQryMonRequest qryResult = null;
      string address = flag.GetHttpsUrl("/script/php/mon_request.php");

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection qryCollection = AppPars.Web.FormDataMonRequest(serviceTag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", qryCollection);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryMonRequest.Create(resultString);
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        if (FlagBase.TestNetwork(flag))
          StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebQueryRequest, string.Empty, exc, 1);
      }

      return qryResult;
    }

    /// <summary>
    /// Saves the server's reply for refSnapshotID to targetPath and returns true unless that reply
    /// is the not-found marker. A null or empty targetPath returns false without making any
    /// request.
    /// </summary>
    public static bool DownloadRefSnapshot(string refSnapshotID, string targetPath, FlagBase flag)
    {
      bool isSuccess = false;
      if (!string.IsNullOrEmpty(targetPath))
      {
        try
        {
          // Unlike the query methods, the address is built inside the try block, so an exception
          // here is caught and handled like a request error.
          string address = flag.GetHttpsUrl(AppPars.Web.UrlPathDownloadRefSnapshot);
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
          
          using (WebClient webClient = new WebClient())
          {
            NameValueCollection queryPars = AppPars.Web.FormDataDownloadRefSnapshot(refSnapshotID);

            // save the response
            byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
            string _result = Encoding.UTF8.GetString(responseArray);

            CheckProofOfWork(_result, address, flag);
            isSuccess = !_result.IsGelijk(cReturnValueNotFound);
            // The reply is written even when it is the not-found marker, and File.WriteAllText
            // replaces any existing file. Callers must therefore rely on the return value, not on
            // whether the file exists.
            File.WriteAllText(targetPath, _result);
          }
        }
        catch (Exception exc)
        {
          isSuccess = false;
          if (FlagBase.TestNetwork(flag))
            StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebqueryDownloadRefSnapshot, string.Empty, exc, 1);
        }
      }

      return isSuccess;
    }

    /// <summary>
    /// Follows the same flow as DownloadRefSnapshot, but is keyed by package ID and version and
    /// reports under its own bug code.
    /// </summary>
    public static bool DownloadSnapshot(string packageID, string packageVersion, string targetPath, FlagBase flag)
    {
      bool isSuccess = false;
      if (!string.IsNullOrEmpty(targetPath))
      {
        try
        {
          string address = flag.GetHttpsUrl(AppPars.Web.UrlPathDownloadSnapshot);
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
          
          using (WebClient webClient = new WebClient())
          {
            NameValueCollection queryPars = AppPars.Web.FormDataDownloadSnapshot(packageID, packageVersion);

            // save the response
            byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
            string _result = Encoding.UTF8.GetString(responseArray);

            CheckProofOfWork(_result, address, flag);
            isSuccess = !_result.IsGelijk(cReturnValueNotFound);
            File.WriteAllText(targetPath, _result);
          }
        }
        catch (Exception exc)
        {
          isSuccess = false;
          if (FlagBase.TestNetwork(flag))
            StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.WebqueryDownloadSnapshot, string.Empty, exc, 1);
        }
      }

      return isSuccess;
    }
    
    /// <summary>
    /// Posts one update log, including its summary and the outbox detail text, and returns the log
    /// ID from the server. A negative result is either the server's own negative ID or -1 after an
    /// exception.
    /// </summary>
    public static long SendUpdateLog(XmlLogHeader log, FlagBase flag, List<string> infoLines, StatusDispatcher msgSender)
    {
      long logID = -1;

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        string address = flag.GetHttpsUrl("/script/php/mon_setupdatelog.php");
        // Test mode sends the log to a separate development script; the same flag also chooses the
        // summary form through LogSummary(flag.IsTestMode).
        if (flag.IsTestMode)
          address = flag.GetHttpsUrl("/script/php/mon_setupdatelog_dev.php");

        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataSendUpdateLog(log.ServiceTag, log.PackageID, log.LogVersion(), log.UpdateTaskType, log.UpdateRoute, log.LogSummary(flag.IsTestMode),
                                                                            log.LogKey, log.UpdateTaskResult, log.TekstInDetailFile(enumLogDirType.LogOutbox), "", log.AppMode, log.ErrorCount,
                                                                            log.WarningCount, log.MonitorVersion, log.StartMenuVersion, log.DateTaskEnded);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string _resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(_resultString, address, flag);
          XmlQrySendUpdateLog qryResult = XmlQrySendUpdateLog.Create(_resultString);
          logID = qryResult.UpdateLogID;

          // A negative ID from the server is passed back unchanged after the bug report, so
          // callers should test for < 0 rather than == -1.
          if (logID < 0)
          {
            string bugText = "Server response indicates the log " + log.LogKey.Kootjes() + " is not processed correct.";
            StatusDispatcher.SendBug(msgSender, enumBugCode.WebQuerySendUpdateLog, bugText, null);
          }
        }
      }
      catch (Exception exc)
      {
        logID = -1;
        // This report is unconditional, unlike the query methods, and the message is also appended
        // to infoLines. If infoLines were null, that Add would throw out of the catch block.
        StatusDispatcher.SendBug(msgSender, enumBugCode.WebQuerySendUpdateLog, "", exc);
        infoLines.Add(exc.Message);
        // TestNetwork runs only for a WebException, and its return value is discarded here.
        if (exc is WebException)
          FlagBase.TestNetwork(flag);
      }

      return logID;
    }

    /// <summary>
    /// Uploads patch details linked to an update log ID and returns true only when the reply equals
    /// cReturnValueSuccess. Any other reply is reported as a bug and yields false.
    /// </summary>
    public static bool SendPatchFile(string serviceTag, string versionID, long updateLogID, string patchDetails, FlagBase flag)
    {
      bool isValid = false;

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        string address = flag.GetHttpsUrl(AppPars.Web.UrlPathUploadPatchFile);
        
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataUploadPatchFile(serviceTag, versionID, updateLogID, patchDetails);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          // The whole decoded body is compared with cReturnValueSuccess, so a success word
          // embedded in a longer reply does not count.
          isValid = resultString.IsGelijk(cReturnValueSuccess);
          if (!isValid)
          {
            string bugText = "Server response indicates the patchfile is not uploaded correct.";
            StatusDispatcher.SendBug(flag, enumBugCode.WebQueryUploadPatchFile, bugText, null);
          }
        }
      }
      catch (Exception exc)
      {
        isValid = false;
        StatusDispatcher.SendBug(flag, enumBugCode.WebQueryUploadPatchFile, "", exc);
        if (exc is WebException)
          FlagBase.TestNetwork(flag);
      }

      return isValid;
    }

    /// <summary>
    /// A null parse result is reported as a bug but still returned, so null means either a failed
    /// request or a reply that Create could not turn into a status.
    /// </summary>
    public static XmlQryCheckPatchFileStatus CheckPatchFileStatus(string serviceTag, string versionID, FlagBase flag)
    {
      XmlQryCheckPatchFileStatus qryResult = null;

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        string address = flag.GetHttpsUrl(AppPars.Web.UrlPathCheckPatchFileStatus);

        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataCheckPatchFileStatus(serviceTag, versionID);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          qryResult = XmlQryCheckPatchFileStatus.Create(resultString);
          if (qryResult == null)
          {
            string bugText = "Could not retrieve patch file status.";
            StatusDispatcher.SendBug(flag, enumBugCode.WebQueryCheckPatchFileStatus, bugText, null);
          }
        }
      }
      catch (Exception exc)
      {
        qryResult = null;
        StatusDispatcher.SendBug(flag, enumBugCode.WebQueryCheckPatchFileStatus, "", exc);
        if (exc is WebException)
          FlagBase.TestNetwork(flag);
      }

      return qryResult;
    }

    /// <summary>
    /// A batch form of GetPackageVersions that posts several package IDs at once. It takes its
    /// address from flag.GetHttpsUrl but its credentials from scriptInfo.
    /// </summary>
    public static XmlQryPackagesVersions GetPackagesVersions(string[] packageIDs, string serviceTag, IScriptInfo scriptInfo, FlagBase flag)
    {
      XmlQryPackagesVersions result = null;
      string address = flag.GetHttpsUrl(AppPars.Web.UrlPathPackageVersions);

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        
        using (WebClient webClient = new WebClient())
        {
          webClient.Credentials = new NetworkCredential(scriptInfo.UserName, scriptInfo.PassWord);
          NameValueCollection serviceTemp = AppPars.Web.FormDataGetPackagesVersions(packageIDs, serviceTag);

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", serviceTemp);
          string responseFromServer = Encoding.UTF8.GetString(responseArray);

          // This is the only method that acts on CheckProofOfWork's result: a reply containing the
          // marker is logged and left unparsed, so the method then returns null.
          if (!CheckProofOfWork(responseFromServer, address, flag))
            result = XmlQryPackagesVersions.Create(responseFromServer);
        }
      }
      catch (Exception)
      {
        // The exception is swallowed with no bug report and no network test.
        result = null;
      }

      return result;
    }
    
    /// <summary>
    /// Reports version and disk-space information for one machine. Byte counts are converted to
    /// whole megabytes by BytesToMb and every value is sent as a string.
    /// </summary>
    public static bool SendSystemInfoLog(FlagBase flag, SystemInfo info)
    {
      bool isSuccess = false;

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        string address = flag.GetHttpsUrl(AppPars.Web.UrlPathSystemInfo);

        using (WebClient webClient = new WebClient())
        {
          // PercFree is cast to int before formatting, so any fractional part is dropped (42.9
          // would be sent as 42). A negative size reaches the server as -1 through BytesToMb.
          NameValueCollection queryPars = AppPars.Web.FormDataSystemInfo(info.ServiceTag, info.WindowsVersion, info.MonitorVersion, info.MenuVersion, info.MonitorStarterVersion,
                                                                         info.SoftwareVersion, info.SoftwareRootPackageID, BytesToMb(info.SizeFree).ToString(),
                                                                         ((int)info.PercFree).ToString(), BytesToMb(info.SizeDownload).ToString(), BytesToMb(info.SizeZentaTra).ToString(),
                                                                         BytesToMb(info.SizeWinOld).ToString());

          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          // Success requires the reply to equal cReturnValueSuccess; an empty reply or any other
          // text gives false without a bug report.
          isSuccess = resultString.IsGelijk(cReturnValueSuccess);
        }
      }
      catch (Exception exc)
      {
        isSuccess = false;
        StatusDispatcher.SendBug(flag, enumBugCode.WebQuerySystemInfo, "", exc);
        if (exc is WebException)
          FlagBase.TestNetwork(flag);
      }

      return isSuccess;
    }

    /// <summary>
    /// Posts one alert together with flag.LanvaTorDB, the service tag, a fixed version literal and
    /// menuVersion, and returns true only for the success reply.
    /// </summary>
    public static bool SendProductAlert(FlagBase flag, AlertData alert, string serviceTag, string menuVersion)
    {
      bool result = false;

      try
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        string address = flag.GetHttpsUrl(AppPars.Web.UrlPathProductAlert);
        using (WebClient webClient = new WebClient())
        {
          NameValueCollection queryPars = AppPars.Web.FormDataProductAlert(alert.AlertType, alert.LogType, alert.AlertDate, flag.LanvaTorDB, alert.EventCount, alert.Description,
                                                                           serviceTag, "5.5.7.5", menuVersion);
          // save the response
          byte[] responseArray = webClient.UploadValues(address, "POST", queryPars);
          string resultString = Encoding.UTF8.GetString(responseArray);

          CheckProofOfWork(resultString, address, flag);
          result = resultString.IsGelijk(cReturnValueSuccess);
        }
      }
      catch (Exception exc)
      {
        result = false;
        StatusDispatcher.SendBug(flag, enumBugCode.WebQueryProductAlert, "", exc);
        if (exc is WebException)
          FlagBase.TestNetwork(flag);
      }

      return result;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Converts bytes to whole decimal megabytes (10^6 bytes) by multiplying by 0.000001 and
    /// truncating toward zero: 2,500,000 gives 2 and 999,999 gives 0. Any negative input yields -1.
    /// </summary>
    private static long BytesToMb(long value)
    {
      long result = -1;
      if (value >= 0)
        result = (long)(value * 0.000001);

      return result;
    }

    /// <summary>
    /// Searches the reply for the literal text "proof-of-work" with an ordinal, case-sensitive
    /// Contains and, if found, writes a test log line. Every caller passes the request URL as
    /// functionName, so the log line names the URL. With a null flag nothing is searched and false
    /// is returned.
    /// </summary>
    private static bool CheckProofOfWork(string resultString, string functionName, FlagBase flag)
    {
      bool powFound = false;

      if (flag != null)
      {
        powFound = resultString.Contains("proof-of-work");
        if (powFound)
        {
          // The marker text is passed through Kootjes before being joined with the URL into the
          // log line sent through flag.MsgSender.
          string text1 = "proof-of-work".Kootjes() + " found in webquery result (" + functionName + ").";
          flag.MsgSender.SendTestLogRegel(text1);
        }
      }

      return powFound;
    }

    #endregion 
  }
}
