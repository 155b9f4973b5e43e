using System.Windows;
using _prironor.ApplicationExtensions.DependencyInjection;
using Microsoft.Practices.Prism.Regions;

namespace _prironor.WpfExtensions.Helpers
{
    public static class DependencyContainerHelper
    {
        /// <summary>
        /// Registers the view model, makes the DataTemplate that shows it with TView, and, with a region
        /// name, registers it as a view of that region.
        /// </summary>
        public static IDependencyContainer RegisterAndCreateTemplate<TViewModel, TView>(this IDependencyContainer container, string regionName = null)
            where TView : FrameworkElement
        {
            container.RegisterType<TViewModel>();

            var template = new DataTemplate(typeof(TViewModel)) { VisualTree = new FrameworkElementFactory(typeof(TView)) };
            Application.Current.Resources.Add(template.DataTemplateKey, template);

            if (regionName != null)
            {
                container.Resolve<IRegionManager>().RegisterViewWithRegion(regionName, () => container.Resolve<TViewModel>());
            }
            return container;
        }
    }
}
