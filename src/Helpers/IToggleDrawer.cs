namespace Syncfusion.SfNavigationDrawer.XForms
{
    /// <summary>
    /// Opens or closes the side menu of the home page; the home pages implement it with their
    /// drawer and register themselves with DependencyService.
    /// </summary>
    public interface IToggleDrawer
    {
        void ToggleDrawer();
    }
}
