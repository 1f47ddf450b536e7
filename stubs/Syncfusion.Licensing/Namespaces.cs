// Stand-in for Syncfusion namespaces that src names only in `using` lines (no type from them is
// used): a public type in each makes the namespace exist. Syncfusion.DataSource and Syncfusion.Data
// exist through their sub-namespaces below.
namespace Syncfusion.SfNumericTextBox.XForms
{
    public static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.Border
{
    public static class NamespaceMarker
    {
    }
}

namespace Syncfusion.DataSource.Extensions
{
    public static class NamespaceMarker
    {
    }
}

namespace Syncfusion.DataSource.Helper
{
    public static class NamespaceMarker
    {
    }
}

namespace Syncfusion.Data.Extensions
{
    public static class NamespaceMarker
    {
    }
}
