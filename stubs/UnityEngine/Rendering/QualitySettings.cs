// Stand-in for Unity's UnityEngine.QualitySettings (engine not available here): the shadow and texture settings, kept as data.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;

        public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;

        public static float shadowDistance { get; set; } = 150f;

        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;

        public static float shadowNearPlaneOffset { get; set; } = 3f;

        public static int shadowCascades { get; set; } = 4;

        /// <summary>
        /// 0 is full-size textures, 1 half size, 2 quarter size.
        /// </summary>
        public static int masterTextureLimit { get; set; }
    }

    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum ShadowProjection
    {
        CloseFit = 0,
        StableFit = 1
    }

    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3
    }
}
