// Stands in for Xamarin.Forms: BindableObject, its binding context and a plain one-way binding read when the property is read.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Xamarin.Forms
{
    public class BindableObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, string> bindings = new Dictionary<string, string>();
        private object bindingContext;

        public object BindingContext
        {
            get { return this.bindingContext ?? this.InheritedBindingContext; }
            set { this.bindingContext = value; }
        }

        internal virtual object InheritedBindingContext
        {
            get { return null; }
        }

        public void SetBinding(string propertyName, string path)
        {
            lock (this.values)
            {
                this.bindings[propertyName] = path ?? string.Empty;
            }
        }

        /// <summary>
        /// A bound property is read through its path on every get here. Xamarin.Forms instead
        /// pushes the value in when the context changes or PropertyChanged is raised.
        /// </summary>
        protected T GetValue<T>(string propertyName)
        {
            string path;
            object value;
            lock (this.values)
            {
                if (!this.bindings.TryGetValue(propertyName, out path))
                {
                    return this.values.TryGetValue(propertyName, out value) ? (T)value : default(T);
                }
            }

            value = ReadPath(this.BindingContext, path);
            if (value == null)
            {
                return default(T);
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)value.ToString();
            }

            return value is T typed ? typed : default(T);
        }

        protected void SetValue(string propertyName, object value)
        {
            lock (this.values)
            {
                this.bindings.Remove(propertyName);
                this.values[propertyName] = value;
            }
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo property = current.GetProperty(
                    name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }

            return null;
        }

        private static object ReadPath(object source, string path)
        {
            foreach (string part in path.Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (source == null)
                {
                    return null;
                }

                PropertyInfo property = FindProperty(source.GetType(), part);
                source = property?.GetValue(source);
            }

            return source;
        }
    }
}
