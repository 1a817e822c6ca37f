// Stand-in for the Windows Phone 8 runtime's XAML parser behind Application.LoadComponent: it
// builds the element tree from the app's embedded .xaml, registers x:Name for FindName, sets plain
// attribute values and wires each event attribute to the root's method of that name. Layout,
// styles and other markup extensions are not drawn, so they are skipped.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            Fill(component, Read(component.GetType().Assembly, path.Substring(path.IndexOf("component/") + 10)), component);
        }

        /// <summary>
        /// The embedded .xaml of that name, or null when the app has none.
        /// </summary>
        public static XElement Read(Assembly assembly, string name)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
                return stream == null ? null : XElement.Load(stream);
        }

        private static void Fill(object target, XElement xml, object root)
        {
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    ((FrameworkElement)root).names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains('.') && !attribute.Value.StartsWith("{"))
                    Set(target, attribute.Name.LocalName, attribute.Value, root);
            }
            foreach (XElement child in xml.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                    Add(target, target.GetType().GetProperty(target.GetType().GetCustomAttribute<ContentPropertyAttribute>().Name), Create(child, root));
                else if (target is ListBox list && parts[1] == "ItemTemplate")
                    list.ItemBindings = child.Descendants().Attributes().Select(a => a.Value)
                        .Where(value => value.StartsWith("{Binding ")).Select(value => value.Substring(9).TrimEnd('}')).ToArray();
                else if (target.GetType().GetProperty(parts[1]) is PropertyInfo property)
                    foreach (XElement item in child.Elements())
                        Add(target, property, Create(item, root));
            }
        }

        private static object Create(XElement xml, object root)
        {
            string xmlns = xml.Name.NamespaceName;
            string[] namespaces = xmlns.StartsWith("clr-namespace:")
                ? new[] { xmlns.Substring(14).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows" };
            Type type = namespaces.Select(ns => typeof(XamlLoader).Assembly.GetType(ns + "." + xml.Name.LocalName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("The type '" + xml.Name.LocalName + "' was not found.");
            object element = Activator.CreateInstance(type);
            Fill(element, xml, root);
            return element;
        }

        private static void Add(object target, PropertyInfo property, object child)
        {
            if (property.GetValue(target) is IList list)
                list.Add(child);
            else
                property.SetValue(target, child);
        }

        /// <summary>
        /// An event attribute names a method of the root, which must exist, as on the phone; a
        /// property takes a plain value; anything the stand-in does not hold is skipped.
        /// </summary>
        private static void Set(object target, string name, string value, object root)
        {
            EventInfo e = target.GetType().GetEvent(name);
            if (e != null)
            {
                MethodInfo handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException("Failed to assign to property '" + name + "': " + root.GetType().Name + " has no method '" + value + "'.");
                e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type.IsEnum)
                property.SetValue(target, Enum.Parse(type, value));
            else if (type == typeof(string) || type == typeof(object))
                property.SetValue(target, value);
            else if (type == typeof(bool) || type == typeof(double))
                property.SetValue(target, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }
    }
}
