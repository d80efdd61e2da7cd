namespace Inkjet.Destination.IO
{
	internal class Resources
	{
		private static global::System.Globalization.CultureInfo resourceCulture;

		private static global::System.Resources.ResourceManager resourceMan;

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Reflection.Assembly resourceAssembly = GetResourceAssembly();
					string resourceRootName = GetResourceRootName();
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager(resourceRootName, resourceAssembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal Resources()
		{
		}

		private static global::System.Reflection.Assembly GetResourceAssembly()
		{
			global::Inkjet.Configuration.AiO.ResourceConfigurationSection resourceConfigurationSection = global::System.Configuration.ConfigurationManager.GetSection("ResourceConfiguration") as global::Inkjet.Configuration.AiO.ResourceConfigurationSection;
			string path = resourceConfigurationSection.ResourceAssemblyPath;
			if (resourceConfigurationSection.IsRelatedPath)
			{
				path = global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, path);
			}
			global::System.Reflection.Assembly result = global::System.Reflection.Assembly.LoadFrom(path);
			return result;
		}

		private static string GetResourceRootName()
		{
			global::Inkjet.Configuration.AiO.ResourceConfigurationSection resourceConfigurationSection = global::System.Configuration.ConfigurationManager.GetSection("ResourceConfiguration") as global::Inkjet.Configuration.AiO.ResourceConfigurationSection;
			return resourceConfigurationSection.ResourceRootName;
		}

		internal static string ErrorMsgSendToEmailFailed
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgSendToEmailFailed", resourceCulture);
			}
		}

		internal static string ErrorMsgAlbumNameAlreadyExists
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgAlbumNameAlreadyExists", resourceCulture);
			}
		}

		internal static string ErrorMsgDirReadOnly
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgDirReadOnly", resourceCulture);
			}
		}

		internal static string ErrorMsgEmailFileTooLarge
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgEmailFileTooLarge", resourceCulture);
			}
		}

		internal static string ErrorMsgFileNameInvalid
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgFileNameInvalid", resourceCulture);
			}
		}

		internal static string ErrorMsgFilePathInvalid
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgFilePathInvalid", resourceCulture);
			}
		}

		internal static string ErrorMsgHasNoWritePermission
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgHasNoWritePermission", resourceCulture);
			}
		}

		internal static string ErrorMsgOpenApplicationCannotOpen
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgOpenApplicationCannotOpen", resourceCulture);
			}
		}

		internal static string ErrorMsgOpenInvalidProgramPath
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgOpenInvalidProgramPath", resourceCulture);
			}
		}

		internal static string ErrorMsgOpenNoSuchApplication
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgOpenNoSuchApplication", resourceCulture);
			}
		}

		internal static string ErrorMsgPathOrNameTooLong
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgPathOrNameTooLong", resourceCulture);
			}
		}

		internal static string ErrorMsgSaveToFileFailed
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgSaveToFileFailed", resourceCulture);
			}
		}

		internal static string ErrorMsgSendEmailMapiFail
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgSendEmailMapiFail", resourceCulture);
			}
		}

		internal static string ErrorMsgSendToEasyShareFailed
		{
			get
			{
				return ResourceManager.GetString("ErrorMsgSendToEasyShareFailed", resourceCulture);
			}
		}

		internal static string DefaultImageFileName
		{
			get
			{
				return ResourceManager.GetString("DefaultImageFileName", resourceCulture);
			}
		}
	}
}
