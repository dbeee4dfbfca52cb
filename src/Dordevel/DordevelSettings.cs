/*
 * A ScriptableObject settings asset exposed through static properties. The first access to any
 * property loads the asset from Resources, or creates a blank in-memory instance if none is found,
 * and later accesses reuse that cached instance. Each setter writes only when the value differs,
 * then calls DirtyEditor, whose body is empty here. RenvanexButton is a separate plain holder of a
 * texture and a text.
 */
using UnityEngine;

namespace Dordevel {
	public class RenvanexButton {
		public Texture2D Texture;
		public string Text;
	}
	
	/// <summary>
	/// Static properties read and write a single instance, loaded from the Resources asset named
	/// DordevelAdsSettings.
	/// </summary>
	public class DordevelSettings : ScriptableObject {
		private const string DordevelSettingsAssetName = "DordevelAdsSettings";
		private const string DordevelSettingsPath = "Dordevel/Ads/Resources";
		private const string DordevelSettingsAssetExtension = ".asset";
		
		private static DordevelSettings instance;
		
		public static void SettingsChanged() {
			DirtyEditor();
		}
		
		[SerializeField]
		private string androidToken;
		[SerializeField]
		private string iOSToken;
		
		[SerializeField]
		private bool enablePushInIOS;
		
		/// <summary>
		/// Without SerializeField this private field is not serialized by Unity, so it starts true
		/// on every loaded or created instance.
		/// </summary>
		private bool logging = true;
		
		public static bool Logging {
			get
			{
				return Instance.logging;
			}
			set
			{
				if (Instance.logging != value)
				{
					Instance.logging = value;
					DirtyEditor();
				}
			}
		}
		
		public static string AndroidToken
		{
			get 
			{
				return Instance.androidToken;
			}
			set
			{
				if (Instance.androidToken != value)
				{
					Instance.androidToken = value;
					DirtyEditor();
				}
			}
		}

		public static string IOSToken
		{
			get 
			{
				return Instance.iOSToken;
			}
			set
			{
				if (Instance.iOSToken != value)
				{
					Instance.iOSToken = value;
					DirtyEditor();
				}
			}
		}

		public static bool EnablePushInIOS
		{
			get 
			{
				return Instance.enablePushInIOS;
			}
			set
			{
				if (Instance.enablePushInIOS != value)
				{
					Instance.enablePushInIOS = value;
					DirtyEditor();
				}
			}
		}
		
		private static DordevelSettings Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load(DordevelSettingsAssetName) as DordevelSettings;

					if (instance == null)
					{
						instance = DordevelSettings.CreateInstance<DordevelSettings>();
					}
				}
				
				return instance;
			}
		}
		
		private static void DirtyEditor()
		{
		}
		
		/// <summary>
		/// Resets the tokens to empty and turns push off, but leaves logging unchanged and does not
		/// call DirtyEditor.
		/// </summary>
		public void Clear()
		{
			androidToken = string.Empty;
			iOSToken = string.Empty;
			enablePushInIOS = false;
		}
	}
}
