/*
 * Holds two version attributes and HtmlHelper. Each attribute stores a version, a date, a
 * description and a sequence number, and the basis attribute also stores a game name. Constants
 * give the attribute and field names so a reader can look them up by reflection. HtmlHelper builds
 * an HTML page as XmlDocument nodes: each helper creates an element through the parent's
 * OwnerDocument, appends it to the parent and returns it, so calls nest into a tree. The styled
 * block helpers set ids such as "tab", "wrs" or "vbDiv" that match the rules AddStyleSheet writes
 * into the page's style element.
 */
using System;
using System.Linq;
using System.Xml;
using Microsoft.Surface.Presentation.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using Microsoft.Surface.Presentation.Controls.TouchVisualizations;
using Microsoft.Surface;

/// <summary>
/// Attribute, aan te roepen vanuit de (assembly)info van elk deelpakket.
///  Dit om te bewerkstelligen dat elk deelpakket zijn eigen versienummers invult
///  en het basispakket deze gegevens weer ontsluit aan de gebruiker.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
public class VersieSpelDeelAttribute : System.Attribute
{
    /// <summary>
    /// De attribuutnaam van dit attribuut, zodat het basispakket dit op naam kan zoeken
    /// </summary>
    public const string AttribuutNaam = "VersieSpelDeel";

    /// <summary>
    /// Naam voor deze variabeles; (reflectie) 
    /// </summary>
    public const string cparVersie = "Versie";
    /// <summary>
    /// Each readonly field has a constant holding its name, so code using reflection can find it by
    /// that string.
    /// </summary>
    public readonly string Versie;

    public const string cparDatum = "Datum";
    public readonly string Datum;

    public const string cparOmschrijving = "Omschrijving";
    public readonly string Omschrijving;

    public const string cparVolgnummer = "Volgnummer";
    /// <summary>
    /// Sequence number of the part; it is an int, unlike the other string fields.
    /// </summary>
    public readonly int Volgnummer;


    /// <param name="versie">Versie nummer van het spelgedeelte</param>
    /// <param name="datum">De datum van de versie - alleen om het aan te kunnen tonen voor de gebruiker</param>
    /// <param name="omschrijving">De omschrijving van het spelgedeelte</param>
    public VersieSpelDeelAttribute(string versie, string datum, string omschrijving, int volgNummer)
    {
        // The constructor only copies its arguments; no check or parsing is done.
        Versie = versie;
        Datum = datum;
        Omschrijving = omschrijving;
        Volgnummer = volgNummer;
    }

}

/// <summary>
/// Attribute, aan te roepen vanuit de (assembly)info van elk deelpakket van 
///  het basispakket.
///  Dit om te bewerkstelligen dat elk deelpakket zijn eigen versienummers invult
///  en het basispakket deze gegevens weer ontsluit aan de gebruiker.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
public class VersieBasisDeelAttribute : System.Attribute
{
    /// <summary>
    /// De attribuutnaam van dit attribuut, zodat het basispakket dit op naam kan zoeken
    /// </summary>
    public const string AttribuutNaam = "VersieBasisDeel";

    /// <summary>
    /// Naam voor deze variabeles; (reflectie) 
    /// </summary>
    public const string cparVersie = "Versie";
    public readonly string Versie;

    public const string cparDatum = "Datum";
    public readonly string Datum;

    public const string cparOmschrijving = "Omschrijving";
    public readonly string Omschrijving;

    public const string cparVolgnummer = "Volgnummer";
    public readonly int Volgnummer;

    /// <summary>
    /// De naam van het spel waartoe het basisdeel behoort. Elk spel maakt gebruik van een aantal basispakketten.
    /// </summary>
    public const string cparSpel = "Spel";
    /// <summary>
    /// Only the basis attribute has this field: the game that this basis part belongs to.
    /// </summary>
    public readonly string Spel;


    /// <param name="versie">Versie nummer van het spelgedeelte</param>
    /// <param name="datum">De datum van de versie - alleen om het aan te kunnen tonen voor de gebruiker</param>
    /// <param name="omschrijving">De omschrijving van het spelgedeelte</param>
    /// <param name="spel">Het spel waartoe dit basisdeel behoort</param>
    public VersieBasisDeelAttribute(string versie, string datum, string omschrijving, int volgNummer, string spel)
    {
        Versie = versie;
        Datum = datum;
        Omschrijving = omschrijving;
        Volgnummer = volgNummer;
        Spel = spel;
    }

}

/// <summary>
/// Bevat alle HTML tags als static methods.
/// </summary>
public static class HtmlHelper
{
    /// <summary>
    /// These ids match the #vbDiv, #vbTitle, #vbCode, #deel and #tab rules written by
    /// AddStyleSheet.
    /// </summary>
    public const string cssIdVbDiv = "vbDiv";
    public const string cssIdVbTitle = "vbTitle";
    public const string cssIdVbCode = "vbCode";
    public const string cssIdDeel = "deel";
    public const string cssIdTab = "tab";
    public const string cssIdXml = "xml";


    /// <summary>
    /// Adds one td per value in the given order; with no values the row stays empty. The call below
    /// resolves to the XmlElement overload, which forwards to AddTableRow(XmlNode).
    /// </summary>
    public static XmlElement AddTableRow(XmlElement table, params String[] values)
    {
        XmlElement row = AddTableRow(table);
        foreach (string colVal in values)
        {
            HtmlHelper.AddTableCell(row, colVal);
        }
        return row;
    }

    public static XmlElement AddTableCol(XmlNode tabel, String breedte)
    {
        XmlElement col = AddElement(tabel, "col");
        // breedte must carry its own unit: "30%" gives style="width:30%".
        col.SetAttribute("style", "width:" + breedte);
        return col;
    }


    public static XmlElement AddStyle(XmlNode parent)
    {
        XmlElement style = AddElement(parent, "style");
        style.SetAttribute("type", "text/css");
        return style;
    }

    /// <summary>
    /// A span of zero or less leaves that attribute off: ("Naam", 2, 0) gives &lt;th
    /// colspan="2"&gt;Naam&lt;/th&gt;.
    /// </summary>
    public static XmlElement AddTableHeader(XmlNode parent, String tekst, int colSpan, int rowSpan)
    {
        XmlElement result = AddTableHeader(parent, tekst);
        if (colSpan > 0)
        {
            result.SetAttribute("colspan", colSpan.ToString());
        }
        if (rowSpan > 0)
        {
            result.SetAttribute("rowspan", rowSpan.ToString());
        }
        return result;

    }

    public static XmlElement AddTableCell(XmlNode parent, String tekst)
    {
        XmlElement result = AddElement(parent, "td");
        AddTekst(result, tekst);
        return result;
    }
    public static XmlElement AddTableCell(XmlNode parent, String tekst, bool lineBreak)
    {
        XmlElement result = AddElement(parent, "td");
        // With lineBreak set, the br goes inside the cell, after the text.
        AddTekst(result, tekst, lineBreak);
        return result;
    }

    public static XmlElement AddTableCell(XmlNode parent)
    {
        return AddElement(parent, "td");
    }

    public static XmlElement AddTableCell(XmlNode parent, String tekst, int colSpan)
    {
        XmlElement result = AddTableCell(parent, tekst);
        // colspan is always written, even when it is 0 or 1.
        result.SetAttribute("colspan", colSpan.ToString());
        return result;
    }

    public static XmlElement AddDiv(XmlNode parent)
    {
        return AddElement(parent, "div");
    }

    public static XmlElement AddP(XmlNode parent)
    {
        // XmlDocument keeps the case of the tag name as given, so this writes an uppercase <P>.
        return AddElement(parent, "P");
    }


    public static XmlElement AddAncherPoint(XmlNode parent, string name)
    {
        // An empty named anchor that AddAncherLink can jump to.
        XmlElement result = AddElement(parent, "a");
        result.SetAttribute("name", name);
        return result;
    }

    /// <summary>
    /// Het name element van het ancher point is niet noodzakelijk
    /// </summary>
    public static XmlElement AddAncherLink(XmlNode parent, string name, string tekst)
    {
        XmlElement result = AddElement(parent, "a");
        // Example: name "deel3" gives href="#deel3", a jump within the same page.
        result.SetAttribute("href", "#" + name);
        AddTekst(result, tekst);
        return result;
    }

    public static XmlElement AddHeaderTekst(XmlNode parent, string level, string tekst)
    {
        // level is the tag name itself, for example "h2".
        return AddTekst(parent, level, tekst);
    }

    public static XmlElement AddTekst(XmlNode parent, string tagNode, string tekst)
    {
        // Text is added to the new element before it is attached to the parent.
        XmlElement result = parent.OwnerDocument.CreateElement(tagNode);            
        AddTekst(result, tekst);
        parent.AppendChild(result);
        return result;
    }

    public static XmlElement AddBoldTekst (XmlNode parent, string tekst){
        XmlElement result = parent.OwnerDocument.CreateElement("b");            
        AddTekst(result, tekst);
        parent.AppendChild(result);
        return result;
    }

    public static XmlElement AddItalicTekst(XmlNode parent, string tekst, bool addNewLine)
    {
        XmlElement result = parent.OwnerDocument.CreateElement("i");
        AddTekst(result, tekst);
        parent.AppendChild(result);
        if (addNewLine)
        {
            AddLineBreak(parent);
        }
        return result;
    }

    /// <summary>
    /// Declared with this, so it can also be called as node.AddBoldTekst(...). The br is appended
    /// to the parent after the b, not inside it.
    /// </summary>
    public static XmlElement AddBoldTekst(this XmlNode parent, string tekst, bool addNewLine)
    {
        XmlElement result = parent.OwnerDocument.CreateElement("b");
        AddTekst(result, tekst);
        parent.AppendChild(result);
        if (addNewLine)
        {
            AddLineBreak(parent);
        }
        return result;
    }

    public static XmlElement AddBoldItalicTekst(XmlNode parent, string tekst, bool addNewLine)
    {
        // Nests i inside b and returns the outer b; any br also goes to the parent.
        XmlElement result = parent.OwnerDocument.CreateElement("b");
        XmlElement italic = parent.OwnerDocument.CreateElement("i");
        AddTekst(italic, tekst);
        result.AppendChild(italic);
        parent.AppendChild(result);
        if (addNewLine)
        {
            AddLineBreak(parent);
        }
        return result;
    }

    public static XmlElement AddBoldItalicTekst(XmlNode parent, string tekst)
    {
        return AddBoldItalicTekst(parent, tekst, false);
    }

    public static XmlElement AddColorTekst(XmlNode parent, String tekst, string colorDesc, bool addNewLine)
    {
        // colorDesc goes unchanged into the color attribute of a font element.
        XmlElement result = parent.OwnerDocument.CreateElement("font");
        result.SetAttribute("color", colorDesc);
        AddTekst(result, tekst);
        parent.AppendChild(result);
        if (addNewLine) 
        {
            HtmlHelper.AddLineBreak(parent);
        }
        return result;
    }

    public static XmlElement AddColorTekst(XmlNode parent, String tekst, string colorDesc)
    {
        return AddColorTekst(parent, tekst, colorDesc, false);
    }

    public static XmlText AddTekst(this XmlNode parent, string tekst)
    {
        return AddTekst(parent, tekst, false); ;
    }

    public static XmlText AddTekst(this XmlNode parent, String tekst, bool addNewLine)
    {
        // A text node, so characters such as < and & are escaped when the document is written and
        // show up as literal text.
        XmlText result = parent.OwnerDocument.CreateTextNode(tekst);
        parent.AppendChild(result);
        if (addNewLine)
        {
            AddLineBreak(parent);
        }
        return result;
    }

    public static XmlElement AddCode(XmlNode parent, String tekst)
    {
        XmlElement result = parent.OwnerDocument.CreateElement("pre");
        // Setting InnerText replaces the element's content with one escaped text node. The pre
        // keeps the line breaks and spacing of tekst.
        result.InnerText = tekst;
        result.SetAttribute("id", cssIdXml);
        parent.AppendChild(result);
        return result;
    }

    public static XmlElement AddLineBreak(this XmlNode parent)
    {
        return AddElement(parent, "br");
    }

    public static XmlElement AddImage(XmlNode parent, string src)
    {

        XmlElement result = HtmlHelper.AddElement(parent, "img");
        result.SetAttribute("src", src);
        return result;
    }

    public static XmlElement AddElement(XmlNode parent, string tagName)
    {
        // Base helper for the other methods. parent must be a node inside a document:
        // XmlDocument's own OwnerDocument is null, so passing the document itself fails here.
        XmlElement result = parent.OwnerDocument.CreateElement(tagName);
        parent.AppendChild(result);
        return result;
    }

    public static void AddStyleSheet(XmlElement header)
    {
        // The CSS goes into one style element in the given header. Its id rules (#deel, #vbDiv,
        // #vbTitle, #vbCode, #tab, #wrs, #adv, #scenario, #oms, #kader) style the elements made by
        // the Start, VbTitle and VbCode helpers below.
        XmlElement Style = HtmlHelper.AddStyle(header);
        Style.InnerText = @" 
           
    dummydeclaration { padding-left: 4em; } /* Firefox ignores first declaration for some reason */
    tab1 { padding-left: 2em; }
    tab2 { padding-left: 4em; }
    tab3 { padding-left: 6em; }
    tab4 { padding-left: 8em; }
    tab5 { padding-left: 10em; }
    tab6 { padding-left: 12em; }
    tab7 { padding-left: 14em; }
    tab8 { padding-left: 16em; }
    tab9 { padding-left: 18em; }
    tab10 { padding-left: 20em; }
    tab11 { padding-left: 22em; }
    tab12 { padding-left: 24em; }
    tab13 { padding-left: 26em; }
    tab14 { padding-left: 28em; }
    tab15 { padding-left: 30em; }
    tab16 { padding-left: 32em; }

    body { background-color: linen; margin-left: 25px; }

    href { margin-left: -400px; }

    #deel { background-color: darkgray; margin-top: 75px; }     

    #vbDiv { background-color: gainsboro; margin: 4px 12px; display:inline-block; padding: 8px; font-family:'Calibri'; }
    #vbTitle { font-family: Calibri; font-weight:bold; }
    #vbCode { font-family:'courier'}

    #tab { border: 1px solid black; border-collapse:collapse; vertical-align: top; margin-top: 2em; margin-bottom: 2em;  } 
    #tab th { border: 1px solid black; padding: 8px; text-align: left; font-family: 'Arial'; font-size: 14; background-color: #ADD8E6;    }
    #tab td { border: 1px solid black; padding: 8px; }  

    #wrs { border: 1px solid black; border-collapse:collapse; vertical-align: top; margin-top: 2em; margin-bottom: 2em;  }     
    #wrs td { border: 1px solid black; padding: 8px;  text-align: left; font-family: 'Arial'; font-size: 14; color: red; background-color: #ffe6e6; }        

    #adv { border: 2px solid darkgreen; border-collapse:collapse; vertical-align: top; margin-top: 2em; margin-bottom: 2em;  }     
    #adv td { border: 2px solid darkgreen; padding: 8px;  text-align: left; font-family: 'Arial'; font-size: 14; color: white; background-color: MediumSeaGreen; }        

    #scenario { border: node; border-collapse:collapse; vertical-align: top; margin-left: 1em; margin-top: 2em; margin-bottom: 1em;  }     
    #scenario td { border: none; padding: 8px;  text-align: left; font-family: 'Arial'; font-size: 16; color: black; background-color: Turquoise; }        

    #oms { margin: 4px 4px; display:inline-block; padding: 4px; }
    #kader td { border: 1px solid black; padding: 8px; }
        
    td { vertical-align: top; }

    table { margin-left: 2em; margin-right: 2em;  }

    img { width: 100%; }
";
    }

    #region Table

    public static XmlElement TabStart(XmlNode div)
    {
        // Gets its look from the #tab stylesheet rules: black cell borders, collapsed borders and
        // vertical space above and below.
        XmlElement tabel = AddElement(div, "table");            
        tabel.SetAttribute("id", cssIdTab);
        return tabel;
    }

    public static XmlElement TabStart(XmlNode div, params String[] headers)
    {
        XmlElement tabel = TabStart(div);
        // The header row is the first tr, with one th per header; no headers give an empty first
        // row.
        XmlElement row = TabRij(tabel);

        foreach (string hdr in headers)
        {
            TabHd(row, hdr);
        }
        return tabel;
    }

    public static XmlElement TabRij(XmlNode tabel)
    {
        return AddElement(tabel, "tr");
    }

    public static XmlElement TabCol(XmlNode tabel, String tekst, bool addNewLine)
    {
        // Despite the name, this adds a td to the given node, followed by the text and an optional
        // br inside it.
        XmlElement result = TabCol(tabel);
        AddTekst(result, tekst, addNewLine);
        return result;
    }


    public static XmlElement TabCol(XmlNode rij, String tekst)
    {
        XmlElement result = TabCol(rij);
        AddTekst(result, tekst);
        return result;
    }

    public static XmlElement TabCol(XmlNode rij)
    {
        return AddElement(rij, "td");            
    }

    public static XmlElement TabValueRij(XmlNode tabel, params String[] values)
    {
        XmlElement row = TabRij(tabel);

        foreach (string val in values)
        {
            // Does the same as AddTableRow(table, values), through TabRij and plain td elements.
            XmlElement col = AddElement(row, "td");
            AddTekst(col, val);
        }
        return row;
    }


    public static XmlElement TabHeaderRij(XmlNode tabel, params String[] values)
    {
        XmlElement row = TabRij(tabel);

        // Any number of header rows can be added this way, for example a second level under
        // TabStart's headers.
        foreach (string hdr in values)
        {
            TabHd(row, hdr);
        }

        return row;
    }

    public static XmlElement TabHd(XmlNode rij, String tekst)
    {
        XmlElement result = AddElement(rij, "th");
        AddTekst(result, tekst);
        return result;
    }
    #endregion Table


    #region other

    public static XmlElement AddTable(XmlNode parent)
    {
        XmlElement result = AddElement(parent, "table");
        // This table is styled by its own attributes, not by a stylesheet id as TabStart's table
        // is.
        result.SetAttribute("border", "1");     // does indeed only work as attribute - not within the style
        result.SetAttribute("cellspacing", "0");
        result.SetAttribute("cellpadding", "5");
        result.SetAttribute("style", "border-collapse:collapse;");
        return result;
    }

    public static XmlElement AddTableRow(XmlNode parent)
    {
        return AddElement(parent, "tr");
    }

    // Without these the params overloads would take a lone XmlElement (AddTableRow calling itself).
    public static XmlElement AddTable(XmlElement parent)
    {
        // The cast selects AddTable(XmlNode); with an XmlElement argument the call would otherwise
        // resolve back to this same overload.
        return AddTable((XmlNode)parent);
    }

    public static XmlElement AddTableRow(XmlElement table)
    {
        // The params AddTableRow(XmlElement, string[]) reaches this overload for its row, which
        // then forwards to the XmlNode version.
        return AddTableRow((XmlNode)table);
    }

    public static XmlElement AddTableHeader(XmlNode parent, String tekst)
    {
        XmlElement result = AddElement(parent, "th");
        AddTekst(result, tekst);
        return result;
    }

    public static XmlElement AddTable(XmlElement parent, params String[] headers)
    {
        // This gives the #tab styled table from TabStart, not the attribute-styled one from
        // AddTable(XmlNode). A call with no headers resolves to AddTable(XmlElement) instead of
        // this method.
        XmlElement tabel = TabStart((XmlNode)parent);
        XmlElement row = TabRij(tabel);
        foreach (string hdr in headers)
        {
            TabHd(row, hdr);
        }
        return tabel;
    }

    #endregion

    #region specialized elements

    public static XmlElement DeelStart(XmlElement div)
    {
         // A section div; the #deel rule gives it a dark gray background and a 75px top margin.
         XmlElement result = AddElement(div, "div");
         result.SetAttribute("id", cssIdDeel);
         return result;
    }

    public static XmlElement WrsStart(XmlNode div)
    {
        // Returns the single td, not the table, so the caller writes content straight into the
        // cell, which #wrs shows as red text on a pale red background.
        XmlElement tabel = AddElement(div, "table");
        tabel.SetAttribute("id", "wrs");
        XmlElement row = AddElement(tabel, "tr");
        XmlElement col = AddElement(row, "td");
        return col;
    }

    public static XmlElement ScenarioStart(XmlNode div)
    {
        // Same one-cell pattern as WrsStart, with the #scenario look: turquoise cells.
        XmlElement tabel = AddElement(div, "table");
        tabel.SetAttribute("id", "scenario");
        XmlElement row = AddElement(tabel, "tr");
        XmlElement col = AddElement(row, "td");
        return col;
    }

    public static XmlElement OmsStart(XmlNode div)
    {
        // Same one-cell pattern, with id "oms": the #oms rule gives an inline-block with small
        // margins and padding.
        XmlElement tabel = AddElement(div, "table");
        tabel.SetAttribute("id", "oms");
        XmlElement row = AddElement(tabel, "tr");
        XmlElement col = AddElement(row, "td");
        return col;
    }


    /// <summary>
    /// A framed block (Kwis): a one-cell table with id "kader"; the td is returned for content.
    /// </summary>
    public static XmlElement KaderStart(XmlNode div)
    {
        XmlElement tabel = AddElement(div, "table");
        tabel.SetAttribute("id", "kader");
        XmlElement row = AddElement(tabel, "tr");
        XmlElement col = AddElement(row, "td");
        return col;
    }

    public static XmlElement AdvStart(XmlNode div)
    {
        // Same one-cell pattern, with the #adv look: white text on green inside a dark green
        // border.
        XmlElement tabel = AddElement(div, "table");
        tabel.SetAttribute("id", "adv");
        XmlElement row = AddElement(tabel, "tr");
        XmlElement col = AddElement(row, "td");
        return col;
    }

    public static XmlElement VbStart(XmlElement div)
    {
        // Example block: the #vbDiv rule makes it an inline-block gray box in Calibri.
        XmlElement result = AddElement(div, "div");
        result.SetAttribute("id", cssIdVbDiv);
        return result;
    }

    public static void VbTitle(XmlElement div, String tekst)
    {
        // Returns nothing; the title div is appended to div, with the bold #vbTitle style.
        XmlText txt = div.OwnerDocument.CreateTextNode(tekst);
        XmlElement el = div.OwnerDocument.CreateElement("div");
        el.SetAttribute("id", cssIdVbTitle);
        el.AppendChild(txt);
        div.AppendChild(el);
    }

    public static void VbCode(XmlElement div, String code)
    {
        VbCode(div, code, true);
    }

    public static void VbCode(XmlElement div, String code, bool keepLineBreaks)
    {
        // pre keeps the code's line breaks and spacing; the div branch lets HTML collapse the
        // whitespace. Both get id vbCode and so the courier font.
        if (keepLineBreaks)
        {
            XmlElement el = div.OwnerDocument.CreateElement("pre");
            el.SetAttribute("id", cssIdVbCode);
            el.InnerText = code;
            div.AppendChild(el);
        }
        else
        {
            XmlElement el = div.OwnerDocument.CreateElement("div");
            el.SetAttribute("id", cssIdVbCode);
            el.InnerText = code;
            div.AppendChild(el);
        }
    }

    public static void VbTekst(XmlElement div, String tekst, bool newLine)
    {
        // Plain text straight into div, with an optional br after it.
        XmlText txt = div.OwnerDocument.CreateTextNode(tekst);
        div.AppendChild(txt); 
        if (newLine)
        {
            AddLineBreak(div);
        }
    }

    #endregion

}
