using System;
using BRIRENEX.Cloud.MyCloudData.Shares;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Users;

namespace BRIRENEX.Cloud.MyCloudData.Users
{
	/// <summary>
	/// Represents a MyCloudData user.
	/// </summary>
	public class MyCloudDataUser
	{
		/// <summary>
		/// Gets the user's company.
		/// </summary>
		public string Company { get; set; }

		/// <summary>
		/// Gets the user's email address.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets the user's first name.
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// Gets the user's last name.
		/// </summary>
		public string LastName { get; set; }

		/// <summary>
		/// Gets the unique ID of the user.
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// Gets the user's permissions.
		/// </summary>
		public MyCloudDataTablePermissions Permissions { get; set; }

		/// <summary>
		/// Gets the user's account type.
		/// </summary>
		public MyCloudDataUserType UserType { get; set; }

		/// <summary>
		/// Gets a value indicating whether to enable support for binary fields.
		/// </summary>
		/// <returns>Returns <b>true</b> unless the user has a free account.</returns>
		public Boolean CanUseBlobFields
		{
			get { return UserType != MyCloudDataUserType.Free; }
		}

		/// <summary>
		/// Casts a <see cref="ServiceModel.Users.UserModel"/> to <see cref="MyCloudDataUser"/>.
		/// </summary>
		/// <param name="source">Module-level, user-specific information.</param>
		/// <returns><see cref="MyCloudDataUser"/></returns>
		public static explicit operator MyCloudDataUser(UserModel source)
		{
			return new MyCloudDataUser
			{
				Company = source.Company,
				Email = source.Email,
				FirstName = source.FirstName,
				LastName = source.LastName,
				UserId = source.UserId,
				UserType = ParseUserType(source.UserType),
				Permissions = MyCloudDataTablePermissions.FromString(source.Permissions)
			};
		}

		private static MyCloudDataUserType ParseUserType(String userType)
		{
			switch ((userType ?? "").ToLowerInvariant())
			{
				case "free":
					return MyCloudDataUserType.Free;

				case "subscription":
					return MyCloudDataUserType.Subscription;

				case "admin":
					return MyCloudDataUserType.Admin;

				default:
					return MyCloudDataUserType.UnKnown;
			}
		}
	}
}
