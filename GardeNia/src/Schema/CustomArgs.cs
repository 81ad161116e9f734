/*
 * Bundles the values that configure the application: names, version, a scope, a registry name and
 * protocol URL, an authority and client ID for each of four environments, a primary colour, three
 * icons and welcome HTML. The constructor copies each argument into its property with no checks,
 * so nulls pass through unchanged. Every property keeps a public setter, so values can still
 * change after construction.
 */
using System;

namespace GardeNia.Schema
{
    public class CustomArgs
    {
        public string AppName { get; set; }
        public string SmallName { get; set; }
        public string Version { get; set; }
        public string Scope { get; set; }

        public string AuthorityDemo { get; set; }
        public string AuthorityProduction { get; set; }
        public string AuthorityRecette { get; set; }
        public string AuthoritySandbox { get; set; }

        public string ClientIdDemo { get; set; }
        public string ClientIdProduction { get; set; }
        public string ClientIdRecette { get; set; }
        public string ClientIdSandbox { get; set; }

        public string RegistryName { get; set; }
        public string ProtocolUrl { get; set; }

        public string PrimaryColor { get; set; }

        /// <summary>
        /// Icons use the System.Drawing type, and this class does no conversion to any other image
        /// type.
        /// </summary>
        public System.Drawing.Icon ConnectedIcon { get; set; }
        public System.Drawing.Icon DisconnectedIcon { get; set; }
        public System.Drawing.Icon FolderIcon { get; set; }

        public string WelcomeHtml { get; set; }

        /// <summary>
        /// Parameters come in a different order from the properties, with authority and client ID
        /// paired per environment. Callers must match this order exactly: most parameters are
        /// strings, so swapping two still compiles.
        /// </summary>
        public CustomArgs(
            string appName,
            string smallName,
            string version,
            string owner,
            string registryName,
            string protocolUrl, 
            string authorityProduction,
            string clientIdProduction,
            string authorityRecette, 
            string clientIdRecette,
            string authoritySandbox,
            string clientIdSandbox,
            string authorityDemo,
            string clientIdDemo,
            string primaryColor,
            System.Drawing.Icon connectedIcon,
            System.Drawing.Icon disconnectedIcon,
            System.Drawing.Icon folderIcon,
            string welcomeHtml
            )
        {
            // The owner argument is stored as Scope, since there is no Owner property.
            this.Scope = owner;
            this.AppName = appName;
            this.SmallName = smallName;
            this.Version = version;
            this.RegistryName = registryName;
            this.ProtocolUrl = protocolUrl;
            this.AuthorityProduction = authorityProduction;
            this.ClientIdProduction = clientIdProduction;
            this.AuthorityRecette = authorityRecette;
            this.ClientIdRecette = clientIdRecette;
            this.AuthoritySandbox = authoritySandbox;
            this.ClientIdSandbox = clientIdSandbox;
            this.AuthorityDemo = authorityDemo;
            this.ClientIdDemo = clientIdDemo;
            this.PrimaryColor = primaryColor;
            this.ConnectedIcon = connectedIcon;
            this.DisconnectedIcon = disconnectedIcon;
            this.FolderIcon = folderIcon;
            this.WelcomeHtml = welcomeHtml;
        }
    }
}
