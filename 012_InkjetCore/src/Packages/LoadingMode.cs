namespace Inkjet.Core.Packages
{
    /// <summary>
    /// When the package manager resolves a package: at start-up, once the shell exists, or only
    /// when asked for by name or category. Packages write these under several names; each name
    /// below is one of the three values.
    /// </summary>
    public enum LoadingMode
    {
        OnStart = 0,
        OnShell = 1,
        OnDemand = 2,

        Immediate = OnStart,
        OnStartup = OnStart,
        EarlyLoading = OnStart,
        PowerOn = OnStart,
        Full = OnShell,
        LoadOnAppInitialized = OnShell,
        OnUserDemand = OnDemand,
    }

    /// <summary>
    /// Other names of the <see cref="LoadingMode"/> values.
    /// </summary>
    public static class PackageLoadingMode
    {
        public const LoadingMode AOT = LoadingMode.OnStart;
        public const LoadingMode Auto = LoadingMode.OnStart;
        public const LoadingMode EagerLoading = LoadingMode.OnStart;
        public const LoadingMode EnableAtConstruction = LoadingMode.OnStart;
        public const LoadingMode Once = LoadingMode.OnStart;
        public const LoadingMode Debut = LoadingMode.OnShell;
        public const LoadingMode Silent = LoadingMode.OnShell;
    }

    /// <summary>
    /// Other names of the <see cref="LoadingMode"/> values.
    /// </summary>
    public static class PackagesLoadingMode
    {
        public const LoadingMode Manually = LoadingMode.OnDemand;
    }

    /// <summary>
    /// Other names of the <see cref="LoadingMode"/> values.
    /// </summary>
    public static class PackageMode
    {
        public const LoadingMode Active = LoadingMode.OnShell;
    }

    /// <summary>
    /// Other names of the <see cref="LoadingMode"/> values.
    /// </summary>
    public static class LoadOption
    {
        public const LoadingMode OnDemand = LoadingMode.OnDemand;
    }
}
