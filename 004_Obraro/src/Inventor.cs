/*
 * Builds, by reflection over the assembly that holds Inventor, a tree of MetaConfigNode objects
 * for one enumXmlType, plus a sorted list of version records. GetConfigRoot first collects a flat
 * list of nodes from members carrying an attribute whose type name is NdAttribute. It then links
 * them into a tree under the node flagged IsRoot, putting the one shared Voorwerp definition
 * wherever a Voorwerp reference appears. For Config trees it adds Voorwerp clones, then attaches
 * attribute descriptions from AttStdAttribute members and resolves references and action strings.
 * The Get*Value helpers read attribute members by name instead of by attribute type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
  public static class Inventor
  {
    /// <summary>
    /// Same as GetConfigRoot(null, enumXmlType.Config): no action strings are bound to attributes.
    /// </summary>
    public static MetaConfigNode GetConfigRoot()
    {
      return GetConfigRoot(enumXmlType.Config);
    }

    public static MetaConfigNode GetConfigRoot(IEnumerable<MetaActionString> actionStrings)
    {
      return GetConfigRoot(actionStrings, enumXmlType.Config);
    }

    public static MetaConfigNode GetConfigRoot(enumXmlType xmlType)
    {
      return GetConfigRoot(null, xmlType);
    }

    /// <summary>
    /// Each call rescans the assembly and creates new node objects. A node flagged IsRoot must be
    /// present, because root is dereferenced below without a null check. The steps run in a fixed
    /// order: the tree must exist before AddKohn walks Parent links, clones must be in lijst before
    /// AddAttributeInfo so they receive attributes too, and all attributes must be attached before
    /// UpdateAttribs resolves references across the list.
    /// </summary>
    public static MetaConfigNode GetConfigRoot(IEnumerable<MetaActionString> actionStrings, enumXmlType xmlType)
    {
      Assembly assembly = Assembly.GetAssembly(typeof(Inventor));
      List<MetaConfigNode> lijst = Inventor.GetNodeLijst(assembly, xmlType);
      MetaConfigNode root = Inventor.GetRoot(lijst);
      MetaConfigNode voorwerp = Inventor.GetVoorwerpNode(lijst);

      // Only top-level nodes are linked here: those with an empty ParentNodeId (other than the
      // root itself) or naming the root as parent; KoppelKinderen then attaches their descendants.
      foreach (MetaConfigNode node in lijst)
      {
        if ((node.ParentNodeId == "" && node != root) || node.ParentNodeId == root.NodeId)
        {
          // A Voorwerp reference is not linked itself; the shared Voorwerp definition found above
          // is added as a child instead, unless HasVoorwerpNode says the parent already has it.
          if (node.IsVoorwerpRef)
          {
            if (!root.HasVoorwerpNode)
            {
              root.Children.Add(voorwerp);
            }
          }
          else
          {
            node.KoppelToParent(root);
            Inventor.KoppelKinderen(node, lijst, true, voorwerp);
          }
        }
      }

      // Voorwerp clones are only added for Config trees.
      if (xmlType == enumXmlType.Config)
      {
        Inventor.AddKohn(lijst);
      }

      AddAttributeInfo(lijst, assembly);

      Inventor.UpdateAttribs(lijst, actionStrings);

      return root;
    }

    #region interface


    /// <summary>
    /// The attribute's XmlType member is read as text and mapped back to an enumXmlType by name; m
    /// is not used.
    /// </summary>
    public static enumXmlType GetXmlType(MemberInfo m, object attribute)
    {
      string xmlTypeNaam = Inventor.GetParValue(attribute, "XmlType");
      return Inventor.GetEnumFromNaam<enumXmlType>(xmlTypeNaam);
    }
    #endregion

    /// <summary>
    /// Checks every type of the assembly and each of its public members; a member with several
    /// matching attributes contributes several nodes.
    /// </summary>
    private static List<MetaConfigNode> GetNodeLijst(System.Reflection.Assembly a, enumXmlType xmlType)
    {
      List<MetaConfigNode> lijst = new List<MetaConfigNode>();
      foreach (Type type in a.GetTypes())
      {
        foreach (MemberInfo memberInfo in type.GetMembers())
          Inventor.ReadNodeInfoFromMember(xmlType, memberInfo, lijst);
      }
      return lijst;
    }

    /// <summary>
    /// Same member scan as GetNodeLijst, but it attaches attribute descriptions to nodes already in
    /// parentLijst, so the node list must be complete first.
    /// </summary>
    private static void AddAttributeInfo(List<MetaConfigNode> parentLijst, System.Reflection.Assembly a)
    {
      foreach (Type type in a.GetTypes())
      {
        foreach (MemberInfo memberInfo in type.GetMembers())
          Inventor.ReadAttributenFromMember(memberInfo, parentLijst);
      }
    }

    /// <summary>
    /// For every attribute of every node, references and parent attributes are resolved against the
    /// whole list. When action strings are supplied, an attribute with a non-empty ActionStringNaam
    /// is bound to the first action string whose Naam matches under Lib.IsGelijk; with no match the
    /// attribute stays unbound and no error is raised.
    /// </summary>
    private static void UpdateAttribs(List<MetaConfigNode> lijst, IEnumerable<MetaActionString> actionStrings)
    {
      foreach (MetaConfigNode metaConfigNode in lijst)
      {
        foreach (MetaAtribNode attrib in metaConfigNode.Attribs)
        {
          attrib.SetVerwijzing(lijst);
          attrib.SetParentDirAttrib(lijst);
          if (actionStrings != null)
          {
            if (attrib.ActionStringNaam != string.Empty)
            {
              string zoekNaam = attrib.ActionStringNaam;
              MetaActionString metaActionString = actionStrings.FirstOrDefault<MetaActionString>((x => Lib.IsGelijk(x.Naam, zoekNaam)));

              if (metaActionString != null)
              {
                attrib.SetActionString(metaActionString);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the first node flagged IsRoot, or null when there is none.
    /// </summary>
    private static MetaConfigNode GetRoot(List<MetaConfigNode> lijst)
    {
      MetaConfigNode metaConfigNode = null;
      foreach (MetaConfigNode node in lijst)
      {
        if (node.IsRoot)
        {
          metaConfigNode = node;
          break;
        }
      }
      return metaConfigNode;
    }

    /// <summary>
    /// An empty parentId means the root. Otherwise every node with that NodeId is returned, so one
    /// declaration can be attached to several nodes; an unknown id gives an empty list and the
    /// attribute is dropped.
    /// </summary>
    private static List<MetaConfigNode> GetParents(string parentId, List<MetaConfigNode> parentLijst)
    {
      List<MetaConfigNode> metaConfigNodeList = new List<MetaConfigNode>();
      if (parentId == string.Empty)
      {
        metaConfigNodeList.Add(Inventor.GetRoot(parentLijst));
      }
      else
      {
        foreach (MetaConfigNode metaConfigNode in parentLijst)
        {
          if (metaConfigNode.NodeId == parentId)
            metaConfigNodeList.Add(metaConfigNode);
        }
      }
      return metaConfigNodeList;
    }

    /// <summary>
    /// Depth-first linking: each node whose ParentNodeId equals the parent's NodeId is attached and
    /// then given its own children recursively. A node whose NodeId is already among the parent's
    /// children is not attached again. Voorwerp references are handled as at the top level.
    /// </summary>
    private static void KoppelKinderen(MetaConfigNode parent, List<MetaConfigNode> lijst, bool isRoot, MetaConfigNode voorwerp)
    {
      foreach (MetaConfigNode cur in lijst)
      {
        if (cur.ParentNodeId == parent.NodeId)
        {
          if (cur.IsVoorwerpRef)
          {
            if (!parent.HasVoorwerpNode)
            {
              parent.Children.Add(voorwerp);
            }
          }
          else
          {
            if (parent.Children.FirstOrDefault<MetaConfigNode>((x => x.NodeId == cur.NodeId)) == null)
            {
              cur.KoppelToParent(parent);
              KoppelKinderen(cur, lijst, false, voorwerp);
            }
          }
        }
      }
    }

    /// <summary>
    /// Scans the whole list, so when several non-reference nodes are named Voorwerp the last one
    /// wins; null when there is none.
    /// </summary>
    private static MetaConfigNode GetVoorwerpNode(List<MetaConfigNode> lijst)
    {
      MetaConfigNode metaConfigNode = null;
      foreach (MetaConfigNode node in lijst)
      {
        if (node.NodeName == "Voorwerp" && !node.IsVoorwerpRef)
          metaConfigNode = node;
      }
      return metaConfigNode;
    }


    private static MetaConfigNode GetIncludeNode(List<MetaConfigNode> lijst)
    {
      MetaConfigNode metaConfigNode = null;
      foreach (MetaConfigNode node in lijst)
      {
        if (node.NodeName == "Include")
          metaConfigNode = node;
      }
      return metaConfigNode;
    }

    /// <summary>
    /// Starting at the parent of the last node named Herhaling, walks up through every ancestor.
    /// Each ancestor with no direct child named Voorwerp gets a clone made by CloneToParent.
    /// Example: with Herhaling under B under A, and only A already holding a Voorwerp child, one
    /// clone is made, for B. Clones are appended to lijst after the walk, and nothing is added when
    /// either node is missing.
    /// </summary>
    private static void AddKohn(List<MetaConfigNode> lijst)
    {
      List<MetaConfigNode> metaConfigNodeList = new List<MetaConfigNode>();
      MetaConfigNode voorwerp = null;
      MetaConfigNode herhaling = null;
      foreach (MetaConfigNode node in lijst)
      {
        if (node.NodeName == "Herhaling")
          herhaling = node;
        if (node.NodeName == "Voorwerp" && !node.IsVoorwerpRef)
          voorwerp = node;
      }
      if (voorwerp != null && herhaling != null)
      {
        for (MetaConfigNode parent = herhaling.Parent; parent != null; parent = parent.Parent)
        {
          bool hasVoorwerp = false;
          foreach (MetaConfigNode node in parent.Children)
            hasVoorwerp = hasVoorwerp || node.NodeName == "Voorwerp";
          if (!hasVoorwerp)
          {
            MetaConfigNode clone = voorwerp.CloneToParent(parent);
            metaConfigNodeList.Add(clone);
          }
        }
      }
      lijst.AddRange(metaConfigNodeList);
    }

    /// <summary>
    /// Attributes are matched by simple type name, so an NdAttribute from any namespace counts.
    /// Only those whose XmlType equals the requested type produce a node.
    /// </summary>
    private static void ReadNodeInfoFromMember(enumXmlType xmlType, MemberInfo m, List<MetaConfigNode> lijst)
    {
      foreach (object attribute in m.GetCustomAttributes(true))
      {
        if (attribute.GetType().Name == "NdAttribute")
        {
          enumXmlType attributeXmlType = Inventor.GetXmlType(m, attribute);
          if (attributeXmlType == xmlType)
          {
            MetaConfigNode metaConfigNode = new MetaConfigNode(m, attribute);
            lijst.Add(metaConfigNode);
          }
        }
      }
    }

    /// <summary>
    /// Each AttStdAttribute becomes one MetaAtribNode per node returned by GetParents. Any
    /// exception while reading or building is swallowed, so that declaration is skipped and the
    /// scan goes on.
    /// </summary>
    private static void ReadAttributenFromMember(MemberInfo m, List<MetaConfigNode> parentLijst)
    {
      foreach (object attribute in m.GetCustomAttributes(true))
      {
        if (attribute.GetType().Name == "AttStdAttribute")
        {
          try
          {
            string parValue = Inventor.GetParValue(attribute, "ParentNodeId");
            List<MetaConfigNode> parents = Inventor.GetParents(parValue, parentLijst);
            foreach (MetaConfigNode metaConfigNode in parents)
            {
              MetaAtribNode metaAtribNode = new MetaAtribNode(m, attribute, metaConfigNode);
              metaConfigNode.Attribs.Add(metaAtribNode);
            }
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Returns empty text when m is not a field or its value is null.
    /// </summary>
    public static string GetFieldValue(MemberInfo m)
    {
      string str = string.Empty;
      FieldInfo fieldInfo = m as FieldInfo;
      if (fieldInfo != null)
      {
        object obj = fieldInfo.GetValue(m);
        if (obj != null)
          str = obj.ToString();
      }
      return str;
    }

    /// <summary>
    /// A public field of that name is preferred; a property is tried only when no such field
    /// exists. A missing member and a null value both give an empty string, so callers cannot tell
    /// them apart.
    /// </summary>
    public static string GetParValue(object attribute, string parName)
    {
      string str = string.Empty;
      FieldInfo field;
      if ((field = attribute.GetType().GetField(parName)) != null)
      {
        object obj = field.GetValue(attribute);
        if (obj != null)
          str = obj.ToString();
      }
      else
      {
        PropertyInfo property;
        if ((property = attribute.GetType().GetProperty(parName)) != null)
        {
          object obj = property.GetValue(attribute, new object[0]);
          if (obj != null)
            str = obj.ToString();
        }
      }
      return str;
    }

    /// <summary>
    /// Same lookup order as GetParValue. A missing member or a null value gives an empty array, but
    /// a value that is not a string[] gives null because of the as cast.
    /// </summary>
    public static string[] GetStringArrayValue(object attribute, string parName)
    {
      string[] strArray = new string[0];
      FieldInfo field;
      if ((field = attribute.GetType().GetField(parName)) != null)
      {
        object obj = field.GetValue(attribute);
        if (obj != null)
          strArray = obj as string[];
      }
      else
      {
        PropertyInfo property;
        if ((property = attribute.GetType().GetProperty(parName)) != null)
        {
          object obj = property.GetValue(attribute, new object[0]);
          if (obj != null)
            strArray = obj as string[];
        }
      }
      return strArray;
    }

    /// <summary>
    /// bool.TryParse accepts True or False in any letter case, with surrounding whitespace;
    /// anything else, null included, yields false.
    /// </summary>
    public static bool MakeBool(string value)
    {
      bool result = false;
      if (!bool.TryParse(value, out result))
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Looks up naam in the enum's names and returns the value at the same position, relying on
    /// GetNames and GetValues sharing one order. The match is case-sensitive; an unknown name gives
    /// index -1 and the array access throws IndexOutOfRangeException.
    /// </summary>
    public static T GetEnumFromNaam<T>(string naam)
    {
      string[] names = Enum.GetNames(typeof (T));
      T[] objArray = (T[])Enum.GetValues(typeof (T));
      int index = Array.IndexOf<string>(names, naam);
      return objArray[index];
    }

    /// <summary>
    /// Unlike GetParValue, the raw object is returned, null included; an empty string comes back
    /// only when neither a field nor a property of that name exists.
    /// </summary>
    public static object GetParObjectValue(MemberInfo m, object attribute, string parName)
    {
      object obj = string.Empty;
      FieldInfo field;
      if ((field = attribute.GetType().GetField(parName)) != null)
      {
        obj = field.GetValue(attribute);
      }
      else
      {
        PropertyInfo property;
        if ((property = attribute.GetType().GetProperty(parName)) != null)
          obj = property.GetValue(attribute, new object[0]);
      }
      return obj;
    }

    public static List<MetaVersie> GetVersieInfo()
    {
      System.Reflection.Assembly a = System.Reflection.Assembly.GetAssembly(typeof(Inventor));
      return Inventor.GetVersieInfo(a);
    }

    public static List<MetaVersie> GetVersieInfo(System.Reflection.Assembly a)
    {
      List<MetaVersie> lijst = Inventor.GetVersieLijst(a);
      // OrderBy is stable, so records with equal Volgnummer keep the order in which types and
      // attributes were scanned.
      List<MetaVersie> list = lijst.OrderBy(x => x.Volgnummer).ToList<MetaVersie>();
      return list;
    }

    /// <summary>
    /// Only class types and only their class-level attributes are inspected. Each attribute is
    /// tested against both version attribute kinds, which compare different type names, so at most
    /// one matches.
    /// </summary>
    private static List<MetaVersie> GetVersieLijst(System.Reflection.Assembly a)
    {
      List<MetaVersie> lijst = new List<MetaVersie>();
      foreach (Type type in a.GetTypes())
      {
        if(type.IsClass)
        {
          foreach (object attribute in type.GetCustomAttributes(true))
          {
            MetaVersie spelDeelInfo = Inventor.GetVersieSpelDeelInfo(attribute);
            if (spelDeelInfo != null)
            {
              lijst.Add(spelDeelInfo);
            }
            spelDeelInfo = Inventor.GetVersieBasisDeelInfo(attribute);
            if (spelDeelInfo != null)
            {
              lijst.Add(spelDeelInfo);
            }
          }
        }
      }
      return lijst;
    }

    /// <summary>
    /// Recognised by simple type name. The first MetaVersie argument is true for this kind and Spel
    /// stays empty; Volgnummer is parsed with 0 passed to XmlHelper.GetIntValue as the fallback.
    /// </summary>
    private static MetaVersie GetVersieSpelDeelInfo(object attribute)
    {
      MetaVersie ret = null;

      if (attribute.GetType().Name == typeof(VersieSpelDeelAttribute).Name)
      {
        string versNum = Inventor.GetParValue(attribute, "Versie");
        string datum = Inventor.GetParValue(attribute, "Datum");
        string speldeel = Inventor.GetParValue(attribute, "Omschrijving");
        int volgnummer = XmlHelper.GetIntValue(Inventor.GetParValue(attribute, "Volgnummer"), 0);

        ret = new MetaVersie(true, versNum, datum, speldeel, volgnummer, string.Empty);
      }

      return ret;
    }
     
    /// <summary>
    /// Read like GetVersieSpelDeelInfo, but flagged false and also carrying the Spel value.
    /// </summary>
    private static MetaVersie GetVersieBasisDeelInfo(object attribute)
    {
      MetaVersie ret = null;

      if (attribute.GetType().Name == typeof(VersieBasisDeelAttribute).Name)
      {
        string versNum = Inventor.GetParValue(attribute, "Versie");
        string datum = Inventor.GetParValue(attribute, "Datum");
        string speldeel = Inventor.GetParValue(attribute, "Omschrijving");
        int volgnummer = XmlHelper.GetIntValue(Inventor.GetParValue(attribute, "Volgnummer"), 0);
        string spel = Inventor.GetParValue(attribute, "Spel");

        ret = new MetaVersie(false, versNum, datum, speldeel, volgnummer, spel);
      }

      return ret;
    }
  }
}
