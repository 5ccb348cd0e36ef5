// Stand-in for System.DirectoryServices.AccountManagement, which Mono does not ship. It holds only
// the members IsAdministrator calls and answers them from this machine's /etc/group: a group is
// found by its name there, and its members are the user names listed on its line.
using System.Collections.Generic;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Machine }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name) { }
        public void Dispose() { }
    }

    public class Principal
    {
        public string Name { get; internal set; }
    }

    public class UserPrincipal : Principal
    {
        public static UserPrincipal Current => new UserPrincipal { Name = Environment.UserName };

        public bool IsMemberOf(GroupPrincipal group) => group.Members.Exists(m => m is UserPrincipal && m.Name == Name);
    }

    public class GroupPrincipal : Principal
    {
        public List<Principal> Members { get; } = new List<Principal>();

        /// <summary>Null when /etc/group has no group of that name.</summary>
        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            foreach (string line in File.ReadAllLines("/etc/group"))
            {
                string[] fields = line.Split(':');
                if (fields.Length < 4 || fields[0] != identityValue) { continue; }
                var group = new GroupPrincipal { Name = fields[0] };
                foreach (string user in fields[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    group.Members.Add(new UserPrincipal { Name = user });
                }
                return group;
            }
            return null;
        }
    }
}
