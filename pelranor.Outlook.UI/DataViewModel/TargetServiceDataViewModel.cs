/*
 * Wraps one service setting for display, exposing its name and the setting itself. Only the
 * setting raises a change notification; Name reads through it on every access. The constructor
 * assigns through the private setter, so the notification fires once during construction.
 */
using System.Linq.Expressions;
using _prironor.WpfExtensions.ViewModels;
using pelranor.Outlook.Common.Entities;

namespace pelranor.Outlook.UI.DataViewModel
{
    public class TargetServiceDataViewModel : BaseViewModel
    {
        private PelranorServiceSetting targetServiceModel;

        public string Name
        {
            get { return this.TargetServiceModel.Name; }
        }

        public PelranorServiceSetting TargetServiceModel
        {
            get { return this.targetServiceModel; }
            private set
            {
                this.targetServiceModel = value;
                RaisePropertyChanged(() => this.TargetServiceModel);
            }
        }

        public TargetServiceDataViewModel(PelranorServiceSetting targetService)
        {
            this.TargetServiceModel = targetService;
        }

    }
}
