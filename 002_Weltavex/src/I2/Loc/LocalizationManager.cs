/*
 * Declares an interface that loads an asset of a given type from a bundle path, and a struct that
 * carries a translation request and its results.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle( string path, Type assetType );
	}
	
	public struct TranslationQuery 
	{
		public string						OrigText;
		public string						Text;
		public string						LanguageCode;
		public string[]						TargetLanguagesCode;
		public string[]						Results;
		public string[]						Tags;
	};
}
