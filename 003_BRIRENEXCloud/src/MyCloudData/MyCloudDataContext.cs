using System;

namespace BRIRENEX.Cloud.MyCloudData
{
	/// <summary>
	/// Represents the access point for the MyCloudData service.
	/// </summary>
	public static class MyCloudDataContext
	{
		private static IMyCloudDataService service;

		/// <summary>
		/// Gets the current MyCloudData service.
		/// </summary>
		/// <exception cref="System.Exception">
		/// The MyCloudData service is not initialized.
		/// </exception>
		public static IMyCloudDataService Service
		{
			get
			{
				if (service != null) return service;
				throw new Exception("No active myclouddata service");
			}
			internal set => service = value;
		}
	}
}
