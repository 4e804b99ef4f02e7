/*
 * Data contract for one account entry, holding its name, access token, category and permissions. A
 * collection type groups these entries on the shared collection base.
 */
using System;
  using System.Runtime.Serialization;
  using System.ComponentModel;

  namespace BRIRENEX.Cloud.Facebook
  {
    [Serializable, DataContract]
    public class AccountBase : FacebookItemBase
    {
      [DataMember(Name="name")]
      public string Name { get; set; }

      [DataMember(Name = "access_token")]
      public string AccessToken { get; set; }

      [DataMember(Name = "category")]
      public string Category { get; set; }

      [DataMember(Name = "perms")]
      public string Permissions { get; set; }
    }

    public class AccountBaseCollection : FacebookCollectionBase<AccountBase>
    {

    }
  }
