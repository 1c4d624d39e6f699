/*
 * Turns documentation attributes on tool properties into help entries of name and description.
 * DocToolArg.Create finds a public property by name on the tool object's runtime type. It then
 * scans that property's custom attributes for one whose type name is "DocToolArgAttribute" and
 * reads its Desc member through GetParValue. A property without that attribute gets a placeholder
 * description. A null tool object or an unknown property name gives null.
 */
using System;

using System.Windows.Controls;
using System.Reflection;



namespace ObmeVia
{
   /// <summary>
   /// attribute klasse voor de toolprops, genereert de help documentatie
   /// </summary>
   [AttributeUsage( AttributeTargets.Property, AllowMultiple = false )]
   public class DocToolArgAttribute : Attribute
   {
      /// <summary>
      /// Read back through reflection by GetParValue, which finds it as a public field named
      /// "Desc".
      /// </summary>
      public readonly string Desc;

      public DocToolArgAttribute( string desc )
      {
         this.Desc = desc;
      }
   }

   public class DocToolArg
   {
      public string ArgName { get; private set; }
      public string Desc { get; private set; }

      public DocToolArg( string name, string desc )
      {
         ArgName = name;
         Desc = desc;
      }

      /// <summary>
      /// Lookup uses the runtime type, so properties declared on the concrete tool subclass are
      /// found even when T is the base class.
      /// </summary>
      public static DocToolArg Create<T>( string name, T toolObj ) where T : ToolLogicBase
      {
         DocToolArg result = null;
         if (toolObj != null)
         {
            Type propHolder = toolObj.GetType();
            PropertyInfo nprop = propHolder.GetProperty( name );
            if (nprop != default( PropertyInfo ))
            {
               // Matches on the simple type name string, not the type itself, so any attribute
               // class with this name counts.
               object attrib = GetDocAttrib( nprop, "DocToolArgAttribute" );
               result = DoCreate( name, attrib );
            }
         }
         return result;
      }

      private static DocToolArg DoCreate( string name, object attrib )
      {
         DocToolArg result = null;

         // Placeholder kept when the property carries no documentation attribute.
         string desc = "< Nog geen documentatie >";
         if (attrib != null)
         {
            // Becomes an empty string when the attribute's Desc is null.
            desc = GetParValue( attrib, "Desc" );
         }
         result = new DocToolArg( name, desc );

         return result;
      }

      private static object GetDocAttrib( PropertyInfo prop, string attribName )
      {
         object result = null;
         if (prop != default( PropertyInfo ))
         {
            object[] attribs = prop.GetCustomAttributes( true );
            foreach (object attrib in attribs)
            {
               // The loop does not stop at a hit, so if several attributes match, the last one in
               // the returned order is kept.
               if (attrib.GetType().Name.Equals( attribName ))
               {
                  result = attrib;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Fields are tried before properties. Returns an empty string when neither exists or the
      /// value is null, so callers never get null.
      /// </summary>
      public static string GetParValue( object attribute, string parName )
      {
         string result = string.Empty;

         FieldInfo field;
         PropertyInfo property;

         if ((field = attribute.GetType().GetField( parName ))
                   != default( FieldInfo ))
         {
            object value = field.GetValue( attribute );
            if (value != null)
            {
               result = value.ToString();
            }
         }
         else if ((property = attribute.GetType().GetProperty( parName ))
                    != default( PropertyInfo ))
         {
            object value = property.GetValue( attribute, null );
            if (value != null)
            {
               result = value.ToString();
            }
         }
         return result;
      }

   }
}
