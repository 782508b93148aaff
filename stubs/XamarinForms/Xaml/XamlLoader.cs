// Stands in for Xamarin.Forms.Xaml: the XAML reader, building only what the project's views use.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    internal class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        private readonly object root;
        private readonly Type rootType;

        public XamlLoader(object root, Type rootType)
        {
            this.root = root;
            this.rootType = rootType;
        }

        public void Load()
        {
            // The resource is found by the class's short name here. Xamarin.Forms locates XAML
            // through the assembly's resource id attributes.
            string resourceName = this.rootType.Name + ".xaml";
            using (Stream stream = this.rootType.Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException(
                        $"No embedded resource {resourceName} in {this.rootType.Assembly.GetName().Name}.");
                }

                this.Fill(this.root, XDocument.Load(stream).Root);
            }
        }

        private object Create(XElement element)
        {
            if (element.Name.LocalName == nameof(DataTemplate))
            {
                XElement content = element.Elements().Single();
                return new DataTemplate(() => this.Create(content));
            }

            // Only types in the Xamarin.Forms namespace of this assembly are found, whatever XML
            // namespace the element has. Xamarin.Forms also maps clr-namespace prefixes to other
            // assemblies.
            Type type = typeof(Element).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName)
                ?? throw new InvalidOperationException($"Unknown XAML element {element.Name.LocalName}.");
            object instance = Activator.CreateInstance(type);
            this.Fill(instance, element);
            return instance;
        }

        private void Fill(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    ((Element)target).StyleId = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    this.SetAttribute(target, attribute.Name.LocalName, attribute.Value);
                }
            }

            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(target, this.Create(child));
                    continue;
                }

                PropertyInfo property = GetProperty(target, child.Name.LocalName.Substring(dot + 1));
                object[] values = child.Elements().Select(this.Create).ToArray();
                if (!property.CanWrite && property.GetValue(target) is IList list)
                {
                    foreach (object value in values)
                    {
                        list.Add(value);
                    }
                }
                else
                {
                    property.SetValue(target, values.Single());
                }
            }
        }

        private void SetAttribute(object target, string name, string text)
        {
            EventInfo eventInfo = target.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                MethodInfo handler = this.rootType.GetMethod(
                    text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException($"No handler {text} on {this.rootType.Name}.");
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, this.root, handler));
                return;
            }

            PropertyInfo property = GetProperty(target, name);
            if (text.StartsWith("{Binding", StringComparison.Ordinal))
            {
                // Only the path is kept. For example, "{Binding Path=Item.Text, Mode=TwoWay}"
                // gives "Item.Text", and the mode, converter and other options are dropped, though
                // Xamarin.Forms honours them.
                string path = text.Substring("{Binding".Length).TrimEnd('}').Split(',')[0].Trim();
                ((BindableObject)target).SetBinding(name, path.StartsWith("Path=") ? path.Substring(5).Trim() : path);
                return;
            }

            // Markup extensions other than Binding, such as StaticResource, reach here as plain
            // text. Xamarin.Forms resolves them instead.
            property.SetValue(target, ConvertText(text, property.PropertyType));
        }

        private static void AddContent(object target, object content)
        {
            switch (target)
            {
                case ContentPage page:
                    page.Content = (View)content;
                    break;
                case StackLayout layout:
                    layout.Children.Add((View)content);
                    break;
                default:
                    throw new InvalidOperationException($"{target.GetType().Name} takes no content in XAML.");
            }
        }

        private static PropertyInfo GetProperty(object target, string name)
        {
            return BindableObject.FindProperty(target.GetType(), name)
                ?? throw new InvalidOperationException($"No property {name} on {target.GetType().Name}.");
        }

        private static object ConvertText(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }

            FieldInfo field = type.GetField(text, BindingFlags.Public | BindingFlags.Static);
            if (field != null && field.FieldType == type)
            {
                return field.GetValue(null);
            }

            MethodInfo implicitFromString = type.GetMethod("op_Implicit", new[] { typeof(string) });
            if (implicitFromString != null && implicitFromString.ReturnType == type)
            {
                return implicitFromString.Invoke(null, new object[] { text });
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
