using UnityEngine;

/// <summary>
/// Where the UI art lies under Resources. Sprites without words in them are loaded by
/// their whole path with GetSprite. Sprites of the play view controls and the episode button are
/// drawn once per language and are named within the language's folder, for GetSpriteFromResourcesFolder.
/// </summary>
public class AssetsMgr
{
    /// <summary>
    /// One shared instance. All of its fields are readonly.
    /// </summary>
    public static readonly AssetsMgr Instance = new AssetsMgr();

    /// <summary>
    /// Paths are under Resources, with forward slashes and no file extension.
    /// </summary>
    private const string SPRITE_PATH = "Sprite/";

    /// <summary>Folder of the default textures; the caller adds the file name.</summary>
    public readonly string TexturePath = "Texture/";

    // Personal center and list tips, for GetSprite.
    public readonly string Personal_NetError = SPRITE_PATH + "PersonalCenter/Personal_NetError";
    /// <summary>
    /// Full Resources paths, to be passed to GetSprite.
    /// </summary>
    public readonly string Personal_History_Record = SPRITE_PATH + "PersonalCenter/Personal_History_Record";
    public readonly string Personal_MyCollection = SPRITE_PATH + "PersonalCenter/Personal_MyCollection";
    public readonly string Personal_Offline_Download = SPRITE_PATH + "PersonalCenter/Personal_Offline_Download";
    public readonly string PersonalCenterAllSelectBtn = SPRITE_PATH + "PersonalCenter/PersonalCenterAllSelectBtn";
    public readonly string PersonalCenterCancelAllSelectBtn = SPRITE_PATH + "PersonalCenter/PersonalCenterCancelAllSelectBtn";
    public readonly string Film_Error = SPRITE_PATH + "Filter/Film_Error";

    // Episode button, for GetSpriteFromResourcesFolder.
    public readonly string AnthologyButton = "AnthologyButton";
    /// <summary>
    /// Bare sprite names. GetSpriteFromResourcesFolder adds the Sprite/ path and the language
    /// folder, so each language folder needs a file with this name.
    /// </summary>
    public readonly string AnthologyButtonHover = "AnthologyButtonHover";

    // Play view controls, for GetSpriteFromResourcesFolder.
    public readonly string TVScreenViewVideoUIPlay = "TVScreenViewVideoUIPlay";
    /// <summary>
    /// Each of these names must exist in every language folder, or GetSpriteFromResourcesFolder
    /// returns null for that language.
    /// </summary>
    public readonly string TVScreenViewVideoUIPause = "TVScreenViewVideoUIPause";
    public readonly string TVScreenViewVideoUISetting = "TVScreenViewVideoUISetting";
    public readonly string TVScreenViewVideoUILightOpen = "TVScreenViewVideoUILightOpen";
    public readonly string TVScreenViewVideoUILightClosed = "TVScreenViewVideoUILightClosed";
    public readonly string TVScreenViewVideoUISWS = "TVScreenViewVideoUISWS";
    public readonly string TVScreenViewVideoUISWSHover = "TVScreenViewVideoUISWSHover";
    public readonly string TVScreenViewVideoUIAutomatic = "TVScreenViewVideoUIAutomatic";
    public readonly string TVScreenViewVideoUIAutomaticHover = "TVScreenViewVideoUIAutomaticHover";
    public readonly string TVScreenViewVideoUIFluent = "TVScreenViewVideoUIFluent";
    public readonly string TVScreenViewVideoUIFluentHover = "TVScreenViewVideoUIFluentHover";
    public readonly string TVScreenViewVideoUISD = "TVScreenViewVideoUISD";
    public readonly string TVScreenViewVideoUISDHover = "TVScreenViewVideoUISDHover";
    public readonly string TVScreenViewVideoUIHD = "TVScreenViewVideoUIHD";
    public readonly string TVScreenViewVideoUIHDHover = "TVScreenViewVideoUIHDHover";
    public readonly string TVScreenViewVideoUIUHD = "TVScreenViewVideoUIUHD";
    public readonly string TVScreenViewVideoUIUHDHover = "TVScreenViewVideoUIUHDHover";
    public readonly string TVScreenViewVideoUI2K = "TVScreenViewVideoUI2K";
    public readonly string TVScreenViewVideoUI2KHover = "TVScreenViewVideoUI2KHover";
    public readonly string TVScreenViewVideoUI4K = "TVScreenViewVideoUI4K";
    public readonly string TVScreenViewVideoUI4KHover = "TVScreenViewVideoUI4KHover";
    public readonly string TVScreenViewVideoUINear = "TVScreenViewVideoUINear";
    public readonly string TVScreenViewVideoUINearHover = "TVScreenViewVideoUINearHover";
    public readonly string TVScreenViewVideoUIMiddle = "TVScreenViewVideoUIMiddle";
    public readonly string TVScreenViewVideoUIMiddleHover = "TVScreenViewVideoUIMiddleHover";
    public readonly string TVScreenViewVideoUIFar = "TVScreenViewVideoUIFar";
    public readonly string TVScreenViewVideoUIFarHover = "TVScreenViewVideoUIFarHover";
    public readonly string TVScreenViewVideoUIManual = "TVScreenViewVideoUIManual";
    public readonly string TVScreenViewVideoUIManualHover = "TVScreenViewVideoUIManualHover";

    public Sprite GetSprite(string path)
    {
        // Returns null when there is no sprite at path.
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Loads Sprite/&lt;language&gt;/&lt;spriteName&gt;, for example Sprite/Chinese/TVScreenViewVideoUI4K.
    /// </summary>
    public Sprite GetSpriteFromResourcesFolder(LanguageType languageType, string spriteName)
    {
        // The enum value is turned into its member name, so each folder must be named exactly like
        // its LanguageType member. Returns null when the file is missing.
        return Resources.Load<Sprite>(SPRITE_PATH + languageType + "/" + spriteName);
    }
}
