namespace GardeNia {
    using System;
    using Drawing = System.Drawing;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet de site Web.
    // Obtention de cette classe
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GardeNia.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à production.
        /// </summary>
        public static string Api_Authority_Default {
            get {
                return ResourceManager.GetString("Api_Authority_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Other_Authority.
        /// </summary>
        public static string Api_Authority_Other_Registry_Key {
            get {
                return ResourceManager.GetString("Api_Authority_Other_Registry_Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Other_ClientId.
        /// </summary>
        public static string Api_ClientId_Other_Registry_Key {
            get {
                return ResourceManager.GetString("Api_ClientId_Other_Registry_Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à /api/v1/client-logs.
        /// </summary>
        public static string Api_Endpoint_Client_Logs {
            get {
                return ResourceManager.GetString("Api_Endpoint_Client_Logs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à api/v1/hub/menus.
        /// </summary>
        public static string Api_Endpoint_Hub_Menus {
            get {
                return ResourceManager.GetString("Api_Endpoint_Hub_Menus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à openid/v1/authorize.
        /// </summary>
        public static string Api_Endpoint_OpenId_Authorization {
            get {
                return ResourceManager.GetString("Api_Endpoint_OpenId_Authorization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à openid/v1/token.
        /// </summary>
        public static string Api_Endpoint_OpenId_Token {
            get {
                return ResourceManager.GetString("Api_Endpoint_OpenId_Token", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à openid/v1/userinfo.
        /// </summary>
        public static string Api_Endpoint_OpenId_UserInfo {
            get {
                return ResourceManager.GetString("Api_Endpoint_OpenId_UserInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à api/v1/profile.
        /// </summary>
        public static string Api_Endpoint_Profile {
            get {
                return ResourceManager.GetString("Api_Endpoint_Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à /api/v1/ping.
        /// </summary>
        public static string Api_Endpoint_Test {
            get {
                return ResourceManager.GetString("Api_Endpoint_Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à pages.
        /// </summary>
        public static string App_Browser_Domain_Name {
            get {
                return ResourceManager.GetString("App_Browser_Domain_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à gardenia.
        /// </summary>
        public static string App_Browser_Scheme_Name {
            get {
                return ResourceManager.GetString("App_Browser_Scheme_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à false.
        /// </summary>
        public static string App_Debug_Mode {
            get {
                return ResourceManager.GetString("App_Debug_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personal.
        /// </summary>
        public static string App_Default_GMAHub_Folder {
            get {
                return ResourceManager.GetString("App_Default_GMAHub_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 7.
        /// </summary>
        public static string App_EasterEgg_NumberClick {
            get {
                return ResourceManager.GetString("App_EasterEgg_NumberClick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 300000.
        /// </summary>
        public static string App_GMAFileSystemWatcher_UploadAllFile_Timer {
            get {
                return ResourceManager.GetString("App_GMAFileSystemWatcher_UploadAllFile_Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à .menu.
        /// </summary>
        public static string App_Hub_Folder_Cache_Extension {
            get {
                return ResourceManager.GetString("App_Hub_Folder_Cache_Extension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à .cache.
        /// </summary>
        public static string App_Hub_Folder_Cache_Folder {
            get {
                return ResourceManager.GetString("App_Hub_Folder_Cache_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 64.
        /// </summary>
        public static string App_Hub_Folder_Icon_Size {
            get {
                return ResourceManager.GetString("App_Hub_Folder_Icon_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 3000.
        /// </summary>
        public static string App_Notification_Timeout {
            get {
                return ResourceManager.GetString("App_Notification_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à settings.html.
        /// </summary>
        public static string App_Resource_Settings_File_Name {
            get {
                return ResourceManager.GetString("App_Resource_Settings_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à about.html.
        /// </summary>
        public static string App_Resources_Resources_About_File_Name {
            get {
                return ResourceManager.GetString("App_Resources_Resources_About_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à blank.html.
        /// </summary>
        public static string App_Resources_Resources_Blank_File_Name {
            get {
                return ResourceManager.GetString("App_Resources_Resources_Blank_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Resources.
        /// </summary>
        public static string App_Resources_Resources_Folder {
            get {
                return ResourceManager.GetString("App_Resources_Resources_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à history.html.
        /// </summary>
        public static string App_Resources_Resources_History_File_Name {
            get {
                return ResourceManager.GetString("App_Resources_Resources_History_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à icon.ico.
        /// </summary>
        public static string App_Resources_Resources_IconFileName {
            get {
                return ResourceManager.GetString("App_Resources_Resources_IconFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Backup.
        /// </summary>
        public static string App_Resources_Resources_Temporary_File_Save_Folder {
            get {
                return ResourceManager.GetString("App_Resources_Resources_Temporary_File_Save_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à welcome.html.
        /// </summary>
        public static string App_Resources_Resources_Welcome_File_Name {
            get {
                return ResourceManager.GetString("App_Resources_Resources_Welcome_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à gardenia.db.
        /// </summary>
        public static string App_SQL_FileName {
            get {
                return ResourceManager.GetString("App_SQL_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 60000.
        /// </summary>
        public static string App_Token_Refresh_Forecast_Time {
            get {
                return ResourceManager.GetString("App_Token_Refresh_Forecast_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GardeNia.
        /// </summary>
        public static string App_Vendor {
            get {
                return ResourceManager.GetString("App_Vendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RecycleBin.
        /// </summary>
        public static string App_Watcher_RecycleBinFolder {
            get {
                return ResourceManager.GetString("App_Watcher_RecycleBinFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Debug.
        /// </summary>
        public static string EasterEgg_Debug_Registry_Name {
            get {
                return ResourceManager.GetString("EasterEgg_Debug_Registry_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Authority.
        /// </summary>
        public static string EasterEgg_Registry_Name {
            get {
                return ResourceManager.GetString("EasterEgg_Registry_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier bootstrap.css.
        /// </summary>
        public static string File_CSS_Bootstrap {
            get {
                return ResourceManager.GetString("File_CSS_Bootstrap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier style.css.
        /// </summary>
        public static string File_CSS_Style {
            get {
                return ResourceManager.GetString("File_CSS_Style", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier about.html.
        /// </summary>
        public static string File_Html_About {
            get {
                return ResourceManager.GetString("File_Html_About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier blank.html.
        /// </summary>
        public static string File_Html_Blank {
            get {
                return ResourceManager.GetString("File_Html_Blank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier history.html.
        /// </summary>
        public static string File_Html_History {
            get {
                return ResourceManager.GetString("File_Html_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée : le contenu du fichier settings.html.
        /// </summary>
        public static string File_Html_Settings {
            get {
                return ResourceManager.GetString("File_Html_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_Big_Logo {
            get {
                object obj = ResourceManager.GetObject("Img_Big_Logo", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Check {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Check", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Folder {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Folder", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Hub {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Hub", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Info {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Info", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Settings {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Settings", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        public static Drawing.Bitmap Img_PNG_Warning {
            get {
                object obj = ResourceManager.GetObject("Img_PNG_Warning", resourceCulture);
                return ((Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Logs.
        /// </summary>
        public static string Log_Directory_Name {
            get {
                return ResourceManager.GetString("Log_Directory_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à log.
        /// </summary>
        public static string Log_File_Extension {
            get {
                return ResourceManager.GetString("Log_File_Extension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nouveau dossier ne peut pas se trouver dans le dossier actuel..
        /// </summary>
        public static string Msg_Error_Change_Hub_Path_To_Folder_Inside_Of_It {
            get {
                return ResourceManager.GetString("Msg_Error_Change_Hub_Path_To_Folder_Inside_Of_It", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string Msg_Error_Generic_Title {
            get {
                return ResourceManager.GetString("Msg_Error_Generic_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les journaux n'ont pas pu être envoyés..
        /// </summary>
        public static string Msg_Notify_Icon_Client_Logs_Failed {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Client_Logs_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Échec de l'envoi des journaux.
        /// </summary>
        public static string Msg_Notify_Icon_Client_Logs_Failed_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Client_Logs_Failed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les journaux ont été envoyés..
        /// </summary>
        public static string Msg_Notify_Icon_Client_Logs_Success {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Client_Logs_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Journaux envoyés.
        /// </summary>
        public static string Msg_Notify_Icon_Client_Logs_Success_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Client_Logs_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le changement prendra effet au prochain démarrage..
        /// </summary>
        public static string Msg_Notify_Icon_Debug_Mode {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Debug_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mode debug : .
        /// </summary>
        public static string Msg_Notify_Icon_Debug_Mode_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Debug_Mode_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des informations complémentaires sont dans l'historique..
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Additional_Informations {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Additional_Informations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion a échoué..
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Connection_Failed_Message {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Connection_Failed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible.
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Connection_Failed_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Connection_Failed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes connecté..
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Connection_Success_Message {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Connection_Success_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion réussie.
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Connection_Success_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Connection_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les dossiers ont été synchronisés..
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Synchronization_Success_Text {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Synchronization_Success_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation terminée.
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Synchronization_Success_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Synchronization_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à a été envoyé..
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Upload_Success {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Upload_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Envoi réussi.
        /// </summary>
        public static string Msg_Notify_Icon_Notification_Upload_Success_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Notification_Upload_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le serveur est injoignable, nouvelle tentative en cours..
        /// </summary>
        public static string Msg_Notify_Icon_Unreachable_Host {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Unreachable_Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serveur injoignable.
        /// </summary>
        public static string Msg_Notify_Icon_Unreachable_Host_Title {
            get {
                return ResourceManager.GetString("Msg_Notify_Icon_Unreachable_Host_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Version de développement.
        /// </summary>
        public static string UI_About_Text_Developer_Version {
            get {
                return ResourceManager.GetString("UI_About_Text_Developer_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démo.
        /// </summary>
        public static string UI_EasterEgg_Text_Demo {
            get {
                return ResourceManager.GetString("UI_EasterEgg_Text_Demo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autre.
        /// </summary>
        public static string UI_EasterEgg_Text_Other {
            get {
                return ResourceManager.GetString("UI_EasterEgg_Text_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Production.
        /// </summary>
        public static string UI_EasterEgg_Text_Production {
            get {
                return ResourceManager.GetString("UI_EasterEgg_Text_Production", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recette.
        /// </summary>
        public static string UI_EasterEgg_Text_Recette {
            get {
                return ResourceManager.GetString("UI_EasterEgg_Text_Recette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sandbox.
        /// </summary>
        public static string UI_EasterEgg_Text_Sandbox {
            get {
                return ResourceManager.GetString("UI_EasterEgg_Text_Sandbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Connection {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Connection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnexion.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Disconnection {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Disconnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autorité.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Easter_Egg {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Easter_Egg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Exit {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrir le dossier {0}.
        /// </summary>
        public static string UI_Notify_Icon_Menu_GMAHubFolder {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_GMAHubFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Settings {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchroniser {0}.
        /// </summary>
        public static string UI_Notify_Icon_Menu_Synchronize {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Menu_Synchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connecté.
        /// </summary>
        public static string UI_Notify_Icon_Text_Connected {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Text_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnecté.
        /// </summary>
        public static string UI_Notify_Icon_Text_Disconnected {
            get {
                return ResourceManager.GetString("UI_Notify_Icon_Text_Disconnected", resourceCulture);
            }
        }
    }
}
