/*
 * Reflection helper generated by the WPF build (PresentationBuildTasks), through which the XAML
 * loader can reach members of this assembly that are not public. Each override forwards to the
 * matching reflection call.
 */
namespace XamlGeneratedNamespace {
    /// <summary>
    /// GeneratedInternalTypeHelper
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class GeneratedInternalTypeHelper : System.Windows.Markup.InternalTypeHelper {
        
        /// <summary>
        /// CreateInstance
        /// </summary>
        protected override object CreateInstance(global::System.Type type, global::System.Globalization.CultureInfo culture) {
            // NonPublic is included so internal or private constructors can be used; null binder
            // and args select the parameterless constructor.
            return global::System.Activator.CreateInstance(type, ((global::System.Reflection.BindingFlags.CreateInstance | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic) 
                            | global::System.Reflection.BindingFlags.Default), null, null, culture);
        }
        
        /// <summary>
        /// GetPropertyValue
        /// </summary>
        protected override object GetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, global::System.Globalization.CultureInfo culture) {
            // Reads the property through reflection, passing the culture on.
            return propertyInfo.GetValue(target, global::System.Reflection.BindingFlags.Default, null, null, culture);
        }
        
        /// <summary>
        /// SetPropertyValue
        /// </summary>
        protected override void SetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, object value, global::System.Globalization.CultureInfo culture) {
            // Sets the property through reflection, passing the culture on.
            propertyInfo.SetValue(target, value, global::System.Reflection.BindingFlags.Default, null, null, culture);
        }
        
        /// <summary>
        /// CreateDelegate
        /// </summary>
        protected override global::System.Delegate CreateDelegate(global::System.Type delegateType, object target, string handler) {
			// Calls a non-public instance method named _CreateDelegate on the target, passing the
			// delegate type and handler name; if the target type has no such method, reflection
			// throws.
			return ((global::System.Delegate)(target.GetType().InvokeMember("_CreateDelegate", (global::System.Reflection.BindingFlags.InvokeMethod | (global::System.Reflection.BindingFlags.Instance | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Default))), null, target, new object[] {
                            delegateType,
                            handler}, null)));
        }
        
        /// <summary>
        /// AddEventHandler
        /// </summary>
        protected override void AddEventHandler(global::System.Reflection.EventInfo eventInfo, object target, global::System.Delegate handler) {
            // Attaches the handler directly through EventInfo.
            eventInfo.AddEventHandler(target, handler);
        }
    }
}
