namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// Options for optional "Custom Authentication" services used with Photon. Used by OpAuthenticate after connect.
    /// </summary>
    public enum CustomAuthenticationType: byte
    {
        /// <summary>Use a custom authentification service.</summary>
        Custom = 0,

        /// <summary>Steam authentification </summary>
		Steam = 1,
        /// <summary>Facebook authentification. Undocumented for now.</summary>
        Facebook = 2,
        /// <summary>Disables custom authentification. Same as not providing any AuthenticationValues for connect (more precisely for OpAuthenticate).</summary>
        None = 255
    }
}
