/*
 * Binds public properties that carry ConfigsKeyAttribute to entries of a key/value profile store
 * reached through serviceController.SDKService, keeping each value as JSON text under the
 * attribute's Key. LoadConfigs reads each such property through TryGetProfile and GetValue and
 * writes the result into the field whose name equals the key. Derived-class setters call
 * BaseTypeTrySetProfile to write a changed value to the store and then to that field.
 * ObservableCollection properties of int or float, and nested collections of them, get
 * CollectionChanged handlers that save the whole property again on each change.
 */
using KFPrinter.Common;
using KFPrinter.Core;
using Newtonsoft.Json;
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Text;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace Inner_Common
{
    public abstract class ConfigHelper : NotifyHelper
    {
        private const int StringBufLen = 1024;

        /// <summary>
        /// Its MissingParameter and ParameterConversionFailed texts are appended to the key in
        /// GetValue's exception messages.
        /// </summary>
        [Import]
        public ILanguage LanguageService { get; set; }
        /// <summary>
        /// Its SDKService is the profile store every read and write here goes through; the
        /// constructor does not use it, so it may be imported after construction.
        /// </summary>
        [Import]
        public IServiceController serviceController { get; set; }

        /// <summary>
        /// Hooks collection properties that already hold a collection when this base constructor
        /// runs, including ones set by derived-class field initializers, since those run first.
        /// Collections assigned later are hooked only if LoadConfigs replaces them.
        /// </summary>
        public ConfigHelper()
        {
            PropertyInfo[] pis = GetType().GetProperties();
            foreach (var item in pis)
            {
                // Compares the simple CLR name, which is "ObservableCollection`1" for every
                // ObservableCollection<T>, so nested collections pass too.
                if (item.PropertyType.Name != "ObservableCollection`1")
                    continue;

                var ck = item.GetCustomAttribute<ConfigsKeyAttribute>();
                if (ck == null)
                    continue;
                var childType = item.PropertyType.GenericTypeArguments[0].Name;

                switch (childType)
                {
                    case nameof(Int32):
                        var ints = (ObservableCollection<int>)item.GetValue(this);
                        AppendCollectionChangedDelegate(item, ints);
                        break;
                    case nameof(Single):
                        var floats = (ObservableCollection<float>)item.GetValue(this);
                        AppendCollectionChangedDelegate(item, floats);
                        break;
                    // The outer collection of a nested property is not hooked; TryGetProfile hooks
                    // its inner collections when it loads them.
                    case "ObservableCollection`1":
                        break;
                    // Other element types are only logged, and changes to them are never saved
                    // automatically.
                    default:
                        LogHelper.Instance.WriteInfoLog($"please add {item.PropertyType.FullName}!");
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the stored string for ck.Key and deserializes it as JSON into T. An empty string
        /// throws with the MissingParameter text. A null result, as from the stored text "null" for
        /// a reference type, throws with ParameterConversionFailed. For value types such as int the
        /// null check never fires, and malformed text fails inside Json.NET with its own exception.
        /// </summary>
        private T GetValue<T>(ConfigsKeyAttribute ck)
        {
            var valueTemp = new StringBuilder(StringBufLen);
            serviceController.SDKService.GetProfile_SDK(ck.Key, valueTemp);

            var value = valueTemp.ToString();

            if (string.IsNullOrEmpty(value))
                throw new Exception(ck.Key + LanguageService.MissingParameter + "!");

            var t = JsonConvert.DeserializeObject<T>(value);
            if (t == null)
            {
                throw new Exception(ck.Key + LanguageService.ParameterConversionFailed + "!");
            }

            return t;
        }

        /// <summary>
        /// Picks the GetValue type from the property type's simple name, so only the listed cases
        /// load. For example, int[] has Name "Int32[]", int[,] has "Int32[,]" and int[][] has
        /// "Int32[][]". Any other type throws, which LoadConfigs logs as a failure for that
        /// property.
        /// </summary>
        private void TryGetProfile(out object result, PropertyInfo pi, ConfigsKeyAttribute ck)
        {
            switch (pi.PropertyType.Name)
            {
                #region base type
                case nameof(Boolean):
                    result = this.GetValue<bool>(ck);
                    break;
                case nameof(Int32):
                    result = this.GetValue<Int32>(ck);
                    break;
                case "Int32[]":
                    result = this.GetValue<Int32[]>(ck);
                    break;
                case "Int32[,]":
                    result = this.GetValue<Int32[,]>(ck);
                    break;
                case "Int32[][]":
                    result = this.GetValue<Int32[][]>(ck);
                    break;
                case nameof(Single):
                    result = this.GetValue<Single>(ck);
                    break;
                case "Single[]":
                    result = this.GetValue<Single[]>(ck);
                    break;
                case "Single[][]":
                    result = this.GetValue<Single[][]>(ck);
                    break;
                case nameof(String):
                    result = this.GetValue<String>(ck);
                    break;
                #endregion
                // Loading builds a new collection that replaces the one the constructor hooked, so
                // the new one gets its own handler here.
                case "ObservableCollection`1":
                    var childType = pi.PropertyType.GenericTypeArguments[0].Name;

                    switch (childType)
                    {
                        case nameof(Int32):
                            {
                                var ints = this.GetValue<ObservableCollection<Int32>>(ck);
                                AppendCollectionChangedDelegate(pi, ints);
                                result = ints;
                            }
                            break;
                        case nameof(Single):
                            {
                                var floats = this.GetValue<ObservableCollection<Single>>(ck);
                                AppendCollectionChangedDelegate(pi, floats);
                                result = floats;
                            }
                            break;
                        case "ObservableCollection`1":
                            {
                                var innerChildType = pi.PropertyType.GenericTypeArguments[0].GenericTypeArguments[0].Name;
                                switch (innerChildType)
                                {
                                    case nameof(Int32):
                                        var ints = this.GetValue<ObservableCollection<ObservableCollection<Int32>>>(ck);
                                        // Each inner row is hooked with the outer property, so
                                        // changing one cell saves the whole nested value. The
                                        // outer collection gets no handler, so adding or removing
                                        // a row is not saved by itself.
                                        foreach (var ic in ints)
                                        {
                                            AppendCollectionChangedDelegate(pi, ic);
                                        }
                                        result = ints;
                                        break;
                                    case nameof(Single):
                                        var floats = this.GetValue<ObservableCollection<ObservableCollection<Single>>>(ck);
                                        foreach (var ic in floats)
                                        {
                                            AppendCollectionChangedDelegate(pi, ic);
                                        }
                                        result = floats;
                                        break;
                                    // Other inner element types give null, which LoadConfigs still
                                    // writes into the field.
                                    default:
                                        result = null;
                                        break;
                                }
                            }
                            break;
                        default:
                            throw new Exception($"please add {pi.PropertyType.FullName}!");
                    }
                    break;
                default:
                    throw new Exception($"please add {pi.PropertyType.FullName}!");
            }
        }

        /// <summary>
        /// Called from a derived property setter, where CallerMemberName supplies the property's
        /// name. It skips unchanged values and writes the new one to the store as JSON. Only when
        /// the store accepts it does it set the field named by the key and call CallBack, so a
        /// rejected write leaves the field as it was. Failures inside the try are logged, not
        /// thrown. The property lookup runs before the try.
        /// </summary>
        protected void BaseTypeTrySetProfile<T>(T newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            Type type = GetType();

            PropertyInfo pi = type.GetProperty(propertyName);
            ConfigsKeyAttribute ck = pi.GetCustomAttribute<ConfigsKeyAttribute>();

            try
            {
                if (ck == null)
                    throw new Exception("not add configs key attribute!");

                var value = pi.GetValue(this);

                // For these two keys the current value is cast to int and scaled, so a property
                // reading 3 and a newValue of 3000 count as unchanged. The boxed comparison only
                // matches when newValue is an int, and a null current value skips the write.
                if (ck.Key == "m_InkingShiftTime" || ck.Key == "m_InkingTime")
                {
                    if (value == null || ((int)value * 1000).Equals(newValue))
                        return;
                }
                else
                {
                    // Static object.Equals handles nulls. For arrays and collections it compares
                    // references, so a new array with equal contents is still written.
                    if (Equals(value, newValue))
                        return;
                }

                var str = JsonConvert.SerializeObject(newValue);

                if (!serviceController.SDKService.SetProfile_SDK(ck.Key, str))
                    throw new Exception("config failue!");

                // The field name must equal the key exactly. GetField on the runtime type does not
                // see private fields declared in a base class, so the field must be in the
                // concrete class or be non-private.
                var field = type.GetField(ck.Key, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                if (field == null)
                    throw new Exception($"{ck.Key} not found corresponding field!");

                field.SetValue(this, newValue);

                CallBack(propertyName);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.WriteErrorLog("Error:" + pi.Name, ex);
            }
        }
        /// <summary>
        /// Writes newValue to the store as JSON with no comparison, no field update and no
        /// CallBack, so the in-memory value is left to the caller; failures are logged, not thrown.
        /// </summary>
        protected void BaseTypeTrySetProfile2<T>(T newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            Type type = GetType();

            PropertyInfo pi = type.GetProperty(propertyName);
            ConfigsKeyAttribute ck = pi.GetCustomAttribute<ConfigsKeyAttribute>();

            try
            {
                if (ck == null)
                    throw new Exception("not add configs key attribute!");

                var str = JsonConvert.SerializeObject(newValue);

                if (!serviceController.SDKService.SetProfile_SDK(ck.Key, str))
                    throw new Exception("config failue!");

            }
            catch (Exception ex)
            {
                LogHelper.Instance.WriteErrorLog("Error:" + pi.Name, ex);
            }
        }
        /// <summary>
        /// Loads every keyed property in turn. A failure on one property is logged, leaves that
        /// field unchanged and turns the result false, but the loop goes on to the rest. Returns
        /// true when nothing failed, including when no property has a key.
        /// </summary>
        public virtual bool LoadConfigs()
        {
            var result = true;

            var type = GetType();
            PropertyInfo[] pis = type.GetProperties();
            foreach (var pi in pis)
            {
                try
                {
                    var ck = pi.GetCustomAttribute<ConfigsKeyAttribute>();
                    if (ck == null)
                        continue;

                    object value;
                    TryGetProfile(out value, pi, ck);

                    var field = type.GetField(ck.Key, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    if (field == null)
                        throw new Exception($"{ck.Key} match failed!");

                    field.SetValue(this, value);
                    CallBack(pi.Name);
                }
                catch (Exception ex)
                {
                    result = false;
                    LogHelper.Instance.WriteErrorLog("Error:" + pi.Name, ex);
                }
            }

            return result;
        }
        /// <summary>
        /// Writes every keyed property's current value to the store as JSON, e.g. an int[] holding
        /// 1 and 2 as "[1,2]". Unlike the other methods it throws on the first rejected write, and
        /// entries written before it stay written.
        /// </summary>
        public void WriteDefaultConfigs()
        {
            PropertyInfo[] pis = GetType().GetProperties();
            foreach (var pi in pis)
            {
                var ck = pi.GetCustomAttribute<ConfigsKeyAttribute>();

                if (ck == null)
                    continue;

                var value = JsonConvert.SerializeObject(pi.GetValue(this));

                if (!serviceController.SDKService.SetProfile_SDK(ck.Key, value))
                    throw new Exception($"{pi.Name} writting failue!");
            }
        }

        /// <summary>
        /// Saves the whole collection to the store whenever it changes. If the store rejects a
        /// replace, the old item is put back with the handlers detached so the restore does not
        /// trigger another save.
        /// </summary>
        private void AppendCollectionChangedDelegate<T>(PropertyInfo pi, ObservableCollection<T> oc)
        {
            // A collection that is not set yet is hooked when LoadConfigs loads it.
            if (oc == null) return;
            // Each call adds another handler, so hooking the same collection twice saves it twice
            // per change.
            oc.CollectionChanged += (sender, e) =>
            {
                // A replace with an equal item changes nothing and is not saved; adds, removes,
                // moves and resets are.
                if (e.Action == NotifyCollectionChangedAction.Replace && e.OldItems[0].Equals(e.NewItems[0])) return;

                ConfigsKeyAttribute ck = pi.GetCustomAttribute<ConfigsKeyAttribute>();
                // Serializes the property's whole current value, which for an inner row is the
                // outer nested collection.
                var str = JsonConvert.SerializeObject(pi.GetValue(this));
                if (!serviceController.SDKService.SetProfile_SDK(ck.Key, str))
                {
                    MessageBox.Show("config failue!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    var fieldInfo = GetEventField(oc, "CollectionChanged");
                    var d = fieldInfo.GetValue(oc);

                    // Clearing the event field silences every subscriber, not just this handler,
                    // until it is restored below.
                    fieldInfo.SetValue(oc, null);
                    // Only a replace is undone. After a rejected add, remove, move or reset, the
                    // collection keeps its new content while the store keeps the old.
                    if (e.Action == NotifyCollectionChangedAction.Replace)
                        oc[e.OldStartingIndex] = (T)e.OldItems[0];
                    fieldInfo.SetValue(oc, d);
                    CallBack(pi.Name);

                    
                }

            };
        }

        /// <summary>
        /// Finds the named event on the object's runtime type and returns the same-named field of
        /// its declaring type, which for a field-like event holds the delegate. Returns null if no
        /// event matches or no such field exists, logging only the latter.
        /// </summary>
        private FieldInfo GetEventField(object objectHasEvents,string eventName)
        {
            FieldInfo fieldInfo = null;
            EventInfo[] events = objectHasEvents.GetType().GetEvents(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < events.Length; i++)
            {
                EventInfo eventInfo = events[i];
                if (eventInfo.Name == eventName)
                {
                    fieldInfo = eventInfo.DeclaringType.GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    if (fieldInfo == null)
                    {
                        LogHelper.Instance.WriteInfoLog("Error:ObservableCollection is not binding!");
                    }
                    break;
                }
            }

            return fieldInfo;
        }
    }
}
