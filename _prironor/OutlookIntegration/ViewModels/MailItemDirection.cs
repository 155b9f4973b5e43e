namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Specifies the direction of a mail item - sent by logged on <see cref="Outlook.Recipient" /> or received.
    /// </summary>
    public enum MailItemDirection
    {
        /// <summary>
        ///     Direction not specified/detected.
        /// </summary>
        Undefined = 0,

        /// <summary>
        ///     The mail was sent by the logged on recipient.
        /// </summary>
        Outbound = 1,

        /// <summary>
        ///     The mail was received by the logged on recipient.
        /// </summary>
        Inbound = 2
    }
}
