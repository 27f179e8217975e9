using System;
using System.IO;
using System.Security.AccessControl;
using System.Xml.Serialization;

namespace IAStorUtil
{
	public static class Serializer
	{
		public static void Serialize<T>(T obj, string path)
		{
			// The serializer is built for T, not for the runtime type of obj.
			var serializer = new XmlSerializer(typeof(T));

			// FileMode.Create replaces any existing file at path.
			using (var file = new FileStream(path, FileMode.Create))
			{
				var accessControl = new FileSecurity();

				try
				{
					file.SetAccessControl(accessControl);
				}
				catch (PlatformNotSupportedException)
				{
					// No file access control on this platform (Mono): the file is written without it.
				}

				using (var textWriter = new StreamWriter(file))
				{
					serializer.Serialize(textWriter, obj);
				}
			}

		}
	}
}
