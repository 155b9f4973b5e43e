/*
 * String constants naming display regions; each value equals its field name, except NullRegion.
 */
namespace _prironor.OutlookIntegration.Region
{
    public static class RegionNames
    {
        public const string DialogMainRegion = "DialogMainRegion";

        public const string OptionsMainRegion = "OptionsMainRegion";

        /// <summary>
        /// Holds null rather than text, so it matches no named region.
        /// </summary>
        public const string NullRegion = null;
    }
}
