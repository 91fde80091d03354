namespace RalmeRiaInstaller.My.Resources
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [global::Microsoft.VisualBasic.HideModuleName()]
    internal sealed class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("RalmeRiaInstaller.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
