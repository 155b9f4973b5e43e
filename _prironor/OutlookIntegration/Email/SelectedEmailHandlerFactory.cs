/*
 * Gives other assemblies the internal SelectedEmailHandler as ISelectedEmailHandler, one new
 * instance per call.
 */
using Microsoft.Office.Core;

namespace _prironor.OutlookIntegration.Email
{
    public static class SelectedEmailHandlerFactory
    {
        public static ISelectedEmailHandler Create(IRibbonControl control)
        {
            return new SelectedEmailHandler(control);
        }
    }
}
