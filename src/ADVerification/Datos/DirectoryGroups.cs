/*
 * Reads one account from Active Directory over LDAP and exposes its attributes, organizational
 * units and group names. FillGroups binds as Domain\User with a supplied password, finds the
 * account by sAMAccountName, copies attributes into private fields behind read-only properties,
 * splits the distinguished name into OUs, and collects group names from memberOf plus one further
 * level through getRolesInRoles. Domain and AdPath must be set first, from app settings or a
 * constructor. User must also be set for FillGroups. changePasswordVerify depends on whenCreate
 * having been read earlier in the same FillGroups call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace Datos
{
    public class DirectoryGroups
    {
        /// <summary>
        /// Domain name
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// User login without password
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Active Directory Path
        /// Example: LDAP://mydomain.local/OU=mydomain,DC=local
        /// </summary>
        public string AdPath { get; set; }
        /// <summary>
        /// List of Groups
        /// </summary>
        public Dictionary<string, string> groupList = new Dictionary<string, string>();
        /// <summary>
        /// Account Name
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// Account holder's Lastname
        /// </summary>
        public string Sn
        {
            get { return sn; }
        }
        /// <summary>
        /// Email Account
        /// </summary>
        public string Mail
        {
            get { return mail; }
        }
        /// <summary>
        /// Account holder's Name
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
        }
        /// <summary>
        /// DN Value
        /// Example: CN=user_name,OU=OU_NAME,DC=DOMAIN,DC=DOMAIN
        /// </summary>
        public string DistinguishedName
        {
            get { return distinguishedName; }
        }
        /// <summary>
        /// Account holder Cedula
        /// </summary>
        public string Cedula
        {
            get { return cedula; }
        }
        /// <summary>
        /// Account whenCreateDate
        /// </summary>
        private string whenCreate = string.Empty;
        /// <summary>
        /// Account TiempoDedicacion
        /// </summary>
        private string tiempoDedicacion = string.Empty;
        /// <summary>
        /// Empty until FillGroups runs; then holds the TiempoDeDedicacion attribute, or empty when
        /// the entry lacks it.
        /// </summary>
        public string TiempoDedicacion
        {
            get { return tiempoDedicacion; }
        }
        /// <summary>
        /// Change password "1" true or "0" false
        /// </summary>
        public string ChangePassword
        {
            // Null until FillGroups runs. If reading or converting pwdLastSet throws, it keeps its
            // earlier value.
            get { return changePassword; }
        }
        /// <summary>
        /// List of Organization Units
        /// </summary>
        public ArrayList OUs
        {
            // Null until FillGroups runs; holds lower-cased OU names in distinguished-name order,
            // innermost first, without duplicates. For example,
            // "CN=user1,OU=Sales,OU=East,DC=corp,DC=local" gives "sales" then "east".
            get { return ous; }
        }
        /// <summary>
        /// Set Domain and AdPath options from Web.config file
        /// </summary>
        public DirectoryGroups()
        {
            Domain = ConfigurationManager.AppSettings["Domain"];
            // The scheme is prefixed here, so the ADPath setting must hold only the server and
            // container part.
            AdPath = "LDAP://" + ConfigurationManager.AppSettings["ADPath"];
        }
        /// <summary>
        /// Use domain
        /// </summary>
        /// <param name="domain"></param>
        public DirectoryGroups(string domain)
        {
            // AdPath stays null with this constructor and must be assigned before FillGroups.
            Domain = domain;
        }
        /// <summary>
        /// Use domain and user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="domain"></param>
        public DirectoryGroups(string user, string domain)
        {
            Domain = domain;
            User = user;
        }
        /// <summary>
        /// Set Domain, User and AdPath strings
        /// </summary>
        /// <param name="user"></param>
        /// <param name="domain"></param>
        /// <param name="adPath"></param>
        public DirectoryGroups(string user, string domain, string adPath)
        {
            Domain = domain;
            User = user;
            AdPath = adPath;
        }

        /// <summary>
        /// Reset a user's password
        /// </summary>
        /// <param name="user">User Login</param>
        /// <param name="password">New User Password</param>
        private void ResetPassword(string user, string password)
        {
            if (Domain == "")
                throw new ArgumentException("Please, set the Domain");

            if (AdPath == "")
                throw new ArgumentException("Please, set the Active Directory Path" + Environment.NewLine + "Example: LDAP://[Domain.xx]/OU=[Domain],DC=[xx]");

            // No credentials are given, so the directory is accessed under the identity of the
            // running process.
            DirectoryEntry entry = new DirectoryEntry(this.AdPath);
            DirectorySearcher searcher = new DirectorySearcher(entry)
            {
                Filter = string.Format("(&(objectClass=user)(sAMAccountName={0}))", EscapeLdapFilter(user))
            };
            searcher.PropertiesToLoad.AddRange(new[] { "sAMAccountName" });

            try
            {
                using (SearchResultCollection results = searcher.FindAll())
                {
                    if (results.Count == 0)
                    {
                        throw new IndexOutOfRangeException("No existe el usuario especificado");
                    }
                }
            }
            catch { }

            SearchResult result = searcher.FindOne();
            DirectoryEntry directoryEntry = result.GetDirectoryEntry();
            // Invoke calls the ADSI SetPassword method on the native object, which takes the new
            // password without needing the old one.
            directoryEntry.Invoke("SetPassword", new object[] { password });
            password = "";
            directoryEntry.CommitChanges();
            directoryEntry.Close();
        }
        /// <summary>
        /// Fill public Account Strings
        /// </summary>
        /// <param name="password"></param>
        public void FillGroups(string password)
        {
            // Clears these fields and the group list so an earlier call on the same instance does
            // not leave stale values.
            sn = displayName = name = mail = "";

            groupList.Clear();

            if (Domain == "")
                throw new ArgumentException("Please, set the Domain");

            if (AdPath == "")
                throw new ArgumentException("Please, set the Active Directory Path" + Environment.NewLine + "Example: LDAP://[Domain.xx]/OU=[Domain],DC=[xx]");

            // The bind happens on the first search, so wrong credentials surface as an exception
            // from FindOne below.
            DirectoryEntry directory = new DirectoryEntry(AdPath, Domain + "\\" + User, password);
            password = "";
            DirectorySearcher searcher = new DirectorySearcher(directory)
            {
                Filter = string.Format("(&(objectClass=user)(sAMAccountName={0}))", EscapeLdapFilter(User))
            };
            // PropertiesToLoad shapes only result.Properties. Later reads from entry.Properties
            // fetch the object separately, which is why displayname can be read without being
            // listed here.
            searcher.PropertiesToLoad.AddRange(new[] { "memberof", "givenName", "Name", "sn", "mail", "distinguishedName", "documentoID", "pwdLastSet", "whenCreated", "TiempoDeDedicacion" });
            SearchResult result = searcher.FindOne();
            DirectoryEntry entry = result.GetDirectoryEntry();

            // displayName
            try
            {
                // Each attribute has its own try, so a missing one, whose Value is null, leaves
                // that field unchanged instead of aborting the whole fill.
                displayName = entry.Properties["displayname"].Value.ToString();
            }
            catch { }

            // sn
            try
            {
                sn = entry.Properties["sn"].Value.ToString();
            }
            catch { }

            // name
            try
            {
                name = entry.Properties["givenname"].Value.ToString();
            }
            catch { }

            // mail
            try
            {
                mail = entry.Properties["mail"].Value.ToString();
            }
            catch { }

            // distinguishedName
            try
            {
                distinguishedName = entry.Properties["distinguishedName"].Value.ToString();
            }
            catch { }

            // documentoid

            if (entry.Properties["documentoID"].Count > 0)
            {
                // Only the first value is kept when the attribute holds several.
                cedula = entry.Properties["documentoID"][0].ToString();
            }
            else
                cedula = "";

            // whenCreated

            try
            {
                // Kept as a string and parsed later by changePasswordVerify, so this must run
                // before the pwdLastSet block.
                whenCreate = entry.Properties["whenCreated"].Value.ToString();
            }
            catch { }

            // TiempoDeDedicacion
            if (entry.Properties["TiempoDeDedicacion"].Count > 0)
            {
                tiempoDedicacion = entry.Properties["TiempoDeDedicacion"].Value.ToString();
            }
            else
                tiempoDedicacion = "";

            // pwdLastSet
            try
            {
                if (result.Properties["pwdLastSet"].Count > 0)
                {
                    // pwdLastSet arrives as a 64-bit Windows file time, a count of 100-nanosecond
                    // intervals. FromFileTime turns it into local time.
                    DateTime date = DateTime.FromFileTime((long)result.Properties["pwdLastSet"][0]);    /*** Convertir Valor de Windows a Fecha */
                    changePasswordVerify(date);
                }
                else
                {
                    changePassword = "0";
                }
            }
            catch { }


            // Each comma-separated component is checked, and only those starting with "OU=" are
            // collected.
            string[] dns = distinguishedName.Split(new char[] { ',' });
            ous = new ArrayList();
            foreach (string dn in dns)
            {
                if (dn.StartsWith("OU="))
                {
                    string ou = dn.Substring(3).ToLower();
                    if (!ous.Contains(ou))
                        ous.Add(ou);
                }
            }

            if (result != null)
            {
                // From each group's distinguished name only the first CN= component, the group's
                // own name, is taken; break skips the rest. For example,
                // "CN=Admins,OU=Groups,DC=corp,DC=local" adds key "ADMINS" with value "Admins".
                foreach (string item in result.Properties["memberOf"])
                {
                    string[] items = item.Split(new char[] { ',' });
                    foreach (string i in items)
                        if (i.StartsWith("CN=", StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (!groupList.ContainsKey(i.Substring(3).ToUpper()))
                                groupList.Add(i.Substring(3).ToUpper(), i.Substring(3));
                            break;
                        }
                }
            }


            // ToArray takes a snapshot because getRolesInRoles adds to groupList, and adding
            // during direct enumeration would throw. Groups added during this loop are not
            // expanded, so only one level of parent groups is followed.
            foreach (KeyValuePair<string, string> role in groupList.ToArray())
                getRolesInRoles(groupList, role.Value, directory);
        }
        /// <summary>
        /// Get roles in group
        /// </summary>
        /// <param name="groupList">List of Groups</param>
        /// <param name="roleName">Group Name</param>
        /// <param name="directory">Domain Entry</param>
        private void getRolesInRoles(Dictionary<string, string> groupList, string roleName, DirectoryEntry directory)
        {
            string roleName2 = roleName;
            DirectorySearcher searcher = new DirectorySearcher(directory);
            // Looks up the group by cn under the same bound entry, so the search runs with the
            // user's credentials. If several groups share the cn, only the first match is used.
            searcher.Filter = string.Format("(&(cn={0})(objectCategory=group))", EscapeLdapFilter(roleName2));
            searcher.PropertiesToLoad.Add("memberof");
            SearchResult result = searcher.FindOne();
            // When no group matches, nothing is added.
            if (result != null)
            {
                foreach (string item in result.Properties["memberOf"])
                {
                    string[] items = item.Split(new char[] { ',' });
                    foreach (string i in items)
                        if (i.StartsWith("CN=", StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (!groupList.ContainsKey(i.Substring(3).ToUpper()))
                                groupList.Add(i.Substring(3).ToUpper(), i.Substring(3));
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Verify if que password has expired
        /// </summary>
        /// <param name="pwdLastSet">Value pwdLastSet</param>
        private void changePasswordVerify(DateTime pwdLastSet)
        {
            DateTime dt = DateTime.Now;
            DateTime tiempoDedicacionDateTime;
            int resultado = 0;
            int fechaSet = -1;

            /*** Cambio a los 6 meses */
            resultado = Math.Abs(pwdLastSet.Month - dt.Month + 12 * (pwdLastSet.Year - dt.Year));

            // Convert.ToDateTime parses with the current culture. An empty or unparsable
            // whenCreate throws, and the caller's try catches it.
            tiempoDedicacionDateTime = Convert.ToDateTime(whenCreate);
            // Whole days between account creation and the last password set. A value of 0 means
            // the password was last set within a day of creation.
            fechaSet = pwdLastSet.Subtract(tiempoDedicacionDateTime).Days;

            // Either condition marks the account as needing a password change ("1"); otherwise the
            // value is "0".
            if (resultado >= 6 || fechaSet == 0)
            {
                changePassword = "1";
            }
            else
            {
                changePassword = "0";
            }
        }
        /// <summary>
        /// Escape special characters for use in an LDAP search filter
        /// </summary>
        /// <param name="value">Filter value</param>
        private static string EscapeLdapFilter(string value)
        {
            // A null value stays null, and string.Format in the callers then renders it as an
            // empty string.
            if (value == null)
                return null;

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                // Each filter metacharacter becomes a backslash plus its two-digit hex code, so
                // "a*b" becomes "a\2ab". Every other character passes through unchanged.
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// These backing fields are null until FillGroups assigns them.
        /// </summary>
        private string name;
        private string sn;
        private string mail;
        private string displayName;
        private string distinguishedName;
        private string cedula;
        /// <summary>
        /// Holds "1" or "0" as set by FillGroups or changePasswordVerify.
        /// </summary>
        private string changePassword;
        private ArrayList ous;
    }
}
