// Stand-in for the Windows Phone SDK's XAML compiler, which no registry serves: for each .xaml
// handed in as AdditionalFiles it writes the partial class that the SDK generated, with one field
// per x:Name and InitializeComponent(), which loads the XAML through Application.LoadComponent.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace XamlGenerator
{
    /// <summary>
    /// For each .xaml additional file, the generator takes the namespace and class from x:Class and
    /// the base type from the root element. It declares one field for each x:Name element and
    /// writes an InitializeComponent that loads the file through LoadComponent once, then fills
    /// each field through FindName. When no searched namespace holds the type, TypeOf falls back to
    /// the first one.
    /// </summary>
    [Generator]
    public class XamlClassGenerator : IIncrementalGenerator
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(file => file.Path.EndsWith(".xaml"));
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (output, pair) =>
            {
                string fileName = Path.GetFileName(pair.Left.Path);
                XElement root = XElement.Parse(pair.Left.GetText().ToString());
                string fullName = (string)root.Attribute(X + "Class");
                int dot = fullName.LastIndexOf('.');
                var code = new StringBuilder();
                code.AppendLine("namespace " + fullName.Substring(0, dot) + " {");
                code.AppendLine("public partial class " + fullName.Substring(dot + 1) + " : " + TypeOf(root, pair.Right) + " {");
                var named = root.Descendants().Where(element => element.Attribute(X + "Name") != null).ToList();
                foreach (XElement element in named)
                    code.AppendLine("internal " + TypeOf(element, pair.Right) + " " + (string)element.Attribute(X + "Name") + ";");
                code.AppendLine("private bool _contentLoaded;");
                code.AppendLine("public void InitializeComponent() {");
                code.AppendLine("if (_contentLoaded) return;");
                code.AppendLine("_contentLoaded = true;");
                code.AppendLine("global::System.Windows.Application.LoadComponent(this, new global::System.Uri(\"/" + pair.Right.AssemblyName
                    + ";component/" + fileName + "\", global::System.UriKind.Relative));");
                foreach (XElement element in named)
                {
                    string name = (string)element.Attribute(X + "Name");
                    code.AppendLine("this." + name + " = (" + TypeOf(element, pair.Right) + ")this.FindName(\"" + name + "\");");
                }
                code.AppendLine("}}}");
                output.AddSource(fileName + ".g.cs", SourceText.From(code.ToString(), Encoding.UTF8));
            });
        }

        /// <summary>
        /// The CLR type of an element: its XML namespace names the CLR namespaces to search, as the
        /// SDK's compiler does.
        /// </summary>
        static string TypeOf(XElement element, Compilation compilation)
        {
            string xmlns = element.Name.NamespaceName;
            string[] namespaces = xmlns.StartsWith("clr-namespace:")
                ? new[] { xmlns.Substring(14).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows" };
            foreach (string ns in namespaces)
                if (compilation.GetTypeByMetadataName(ns + "." + element.Name.LocalName) != null)
                    return "global::" + ns + "." + element.Name.LocalName;
            return "global::" + namespaces[0] + "." + element.Name.LocalName;
        }
    }
}
