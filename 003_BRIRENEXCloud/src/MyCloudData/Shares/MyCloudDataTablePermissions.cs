using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace BRIRENEX.Cloud.MyCloudData.Shares
{
    /// <summary>
    /// It's a list of <see cref="Permission"/> available for <see cref="BRIRENEX.Cloud.MyCloudData.MetaData.MyCloudDataTableMetaData"/> <see cref="MyCloudDataTableShare"/>
    /// </summary>
    public class MyCloudDataTablePermissions : ReadOnlyCollection<Permission>
    {
        /// <summary>
        /// Default Constructor is private, please use <see cref="FromString(string)"/> and <see cref="ReadOnly"/> , <see cref="ReadWrite"/> and <see cref="None"/>
        /// </summary>
        private MyCloudDataTablePermissions(IList<Permission> list) : base(list)
        {
            
        }
        /// <summary>
        /// It returns the input letters of the string, it's used to return permissions with 1 letter
        /// </summary>
        public override string ToString()
        {
            StringBuilder share = new StringBuilder();
            foreach (Permission permission in this.Distinct())
            {
                share.Append(permission.ToString().ToUpperInvariant().First());
            }
            return share.ToString();
        }
        /// <summary>
        /// Constructor, allows the parsing of a string with the legal characters to generate a <see cref="MyCloudDataTablePermissions"/> Object
        /// </summary>
        /// <param name="input">The input string, only the letters C,R,U,D accepted. it's not case sensitive</param>
        public static MyCloudDataTablePermissions FromString(string input)
        {
            List<Permission> permissions = new List<Permission>();
            input = input ?? "";
            if (input.ToUpperInvariant().Contains("C"))
            {
                permissions.Add(Permission.Create);
            }
            if (input.ToUpperInvariant().Contains("R"))
            {
                permissions.Add(Permission.Read);
            }
            if (input.ToUpperInvariant().Contains("U"))
            {
                permissions.Add(Permission.Update);
            }
            if (input.ToUpperInvariant().Contains("D"))
            {
                permissions.Add(Permission.Delete);
            }
            return new MyCloudDataTablePermissions(new ReadOnlyCollection<Permission>(permissions));
        }
        public static MyCloudDataTablePermissions ReadOnly { get { return FromString("R"); } }
        public static MyCloudDataTablePermissions ReadWrite { get { return FromString("CRUD"); } }
        public static MyCloudDataTablePermissions None { get { return FromString(""); } }

    }
}
