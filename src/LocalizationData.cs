/*
 * Maps system languages to resource and credits file paths, held in a list of
 * LocalizationMappingData entries. Both file lookups resolve the language through GetLanguageIndex
 * and then read a field of the matching entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationData : System.Object{
	public List<LocalizationMappingData> localizationMapping = new List<LocalizationMappingData>();

	public LocalizationData(){
	}//LocalizationData()

	/// <summary>
	/// After Destroy the list is null, so no lookup may be called again.
	/// </summary>
	public void Destroy(){
		localizationMapping.Clear();
		localizationMapping = null;
	}//Destroy()

	/// <summary>
	/// Scans the list in order and returns the first entry whose language matches. When no entry
	/// matches it returns 0, so the first entry in the list serves as the fallback for every
	/// unlisted language.
	/// </summary>
	public int GetLanguageIndex(SystemLanguage language){
		for(int i = 0, len = localizationMapping.Count; i < len; i++){
			if(localizationMapping[i].language == language){
				return i;
			}
		}

		return 0;
	}//GetLanguageIndex()

	public string GetLanguageFileName(SystemLanguage language){
		int index = GetLanguageIndex(language);
		return index >= 0 ? localizationMapping[index].languageResourceFilePath : string.Empty;
	}//GetLanguageFileName()

	public string GetLanguageCredits(SystemLanguage language){
		int index = GetLanguageIndex(language);
		return index >= 0 ? localizationMapping[index].languageCreditsFile : string.Empty;
	}//GetLanguageCredits()
	
}//LocalizationData

public class LocalizationMappingData : System.Object{
	public SystemLanguage language = SystemLanguage.English;
	public string languageResourceFilePath = string.Empty;
	public string languageCreditsFile = string.Empty;

	public LocalizationMappingData(){
	}//LocalizationMappingData()

}//LocalizationMappingData
