/*
 * Stores the game's display text as serialized arrays of small record classes, and answers each
 * lookup by picking the Japanese or the other-language entry from o.d.lang at the time of the
 * call. Records come in two layouts. Some hold both languages in one object (str/str_en or
 * text/text_en), with size[0] and size[1] as the two languages' sizes. Others are kept in parallel
 * arrays such as item_data and item_data_en, where size[0] is the name's size and size[1] the
 * description's. Arrays keyed by an enum are sized from that enum's MAX and indexed by the value's
 * int. The same file also advances the in-game clock from frame time, pauses and resumes it along
 * with the houses' steam, and keeps a static list of character types with no duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;

[Serializable]
public class TextSet : MonoBehaviour {
    /// <summary>
    /// Base of every text record, giving each one its size array and the static SaveXML helpers
    /// that write records out through Utils.Seialize.
    /// </summary>
    [Serializable] public class TextClass {
        /// <summary>
        /// Accessors index this array without checks. A record read by a two-slot accessor needs at
        /// least two elements, or the lookup throws IndexOutOfRangeException, and a null array
        /// throws NullReferenceException.
        /// </summary>
        public float[] size;

        /// <summary>
        /// Writes one file per element and appends the element's index to the name. For example,
        /// name "item" with three elements gives item_0.xml, item_1.xml and item_2.xml in the XML
        /// folder one level above Application.dataPath.
        /// </summary>
        public static void SaveXML<T>(T[] obj, string name) {
            for (int i = 0; i < obj.Length; i++) {
                string file = Application.dataPath + "/../XML/" + name + "_" + i + ".xml";
                Utils.Seialize(file, obj[i]);
            }
        }
        /// <summary>
        /// Writes the single-object form to name.xml in the same folder. For an array argument C#
        /// picks the more specific T[] overload above, so this one is used only for non-array
        /// arguments.
        /// </summary>
        public static void SaveXML<T>(T obj, string name) {
            string file = Application.dataPath + "/../XML/" + name + ".xml";
            Utils.Seialize(file, obj);
        }
    }

    /// <summary>
    /// Keeps each narration entry's lines in both languages. text and text_en may differ in length,
    /// so callers should take the count from NarrationTextLength rather than assume the two match.
    /// </summary>
    [Serializable] public class NarrationData : TextClass {
        public string[] text;
        public string[] text_en;
    }
    public NarrationData[] narration_data;
    /// <summary>
    /// Returns line index of entry id. The language is read again on every call, so after a
    /// language switch the next lookup returns the new language without reloading any data.
    /// </summary>
    public string NarrationText(int id, int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return narration_data[id].text[index];
        } else {
            return narration_data[id].text_en[index];
        }
    }
    public int NarrationTextLength(int id) {
        if (o.d.lang == Data.eLANG.JA) {
            return narration_data[id].text.Length;
        } else {
            return narration_data[id].text_en.Length;
        }
    }
    /// <summary>
    /// In this one-record layout size[0] is the Japanese size and size[1] the other language's.
    /// This differs from the parallel-array records further down, where the two slots mean name and
    /// description.
    /// </summary>
    public float NarrationSize(int id) {
        if (o.d.lang == Data.eLANG.JA) {
            return narration_data[id].size[0];
        } else {
            return narration_data[id].size[1];
        }
    }


    [Serializable] public class TipsData : TextClass {
        public string[] text;
        public string[] text_en;
    }
    /// <summary>
    /// Indexed by the int value of Data.eHELP, so the order of the entries must follow that enum.
    /// </summary>
    public TipsData[] tips_data;
    public string TipsText(Data.eHELP tips, int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return tips_data[(int)tips].text[index];
        } else {
            return tips_data[(int)tips].text_en[index];
        }
    }
    /// <summary>
    /// Gives the page count of a tip in the current language. A reader stepping through pages has
    /// reached the last one when index + 1 equals this value.
    /// </summary>
    public int TipsTextLength(Data.eHELP tips) {
        if (o.d.lang == Data.eLANG.JA) {
            return tips_data[(int)tips].text.Length;
        } else {
            return tips_data[(int)tips].text_en.Length;
        }
    }

    //----------------------------------------

    [Serializable] public class CharacterData : TextClass {
        public string name;
        public string desc;

        public CharacterData() {
            name = string.Empty;
            desc = string.Empty;
        }
    }
    /// <summary>
    /// Holds one character's speech entries. Each entry carries its own size, so SerifSize reads
    /// the entry and not TextClass.size.
    /// </summary>
    [Serializable] public class Serif : TextClass {
        /// <summary>
        /// Inside Serif, the name Data refers to this nested class and not to the top-level Data
        /// type used in the rest of the file.
        /// </summary>
        [Serializable] public class Data {
            public string text;
            public Vector2 pos;
            public Vector2 frame_scale;
            public Vector2 text_pos;
            public Vector2 arrow_pos;
            public float size;

            /// <summary>
            /// pos, text_pos and arrow_pos are not set here and keep Vector2's default of (0, 0).
            /// </summary>
            public Data() {
                text = string.Empty;
                frame_scale = Vector2.zero;
                size = 0;
            }
        }

        public Data[] data;
    }
    /// <summary>
    /// These are parallel JA and EN arrays with one slot for each Character.eTYPE value below MAX,
    /// indexed by (int)type. The name and desc of CharacterData start as empty strings rather than
    /// null.
    /// </summary>
    public CharacterData[] character_data = new CharacterData[(int)Character.eTYPE.MAX];
    public CharacterData[] character_data_en = new CharacterData[(int)Character.eTYPE.MAX];
    public Serif[] serif = new Serif[(int)Character.eTYPE.MAX];
    public Serif[] serif_en = new Serif[(int)Character.eTYPE.MAX];
    public string CharacterName(Character.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return character_data[(int)type].name;
        } else {
            return character_data_en[(int)type].name;
        }
    }
    public string CharacterDesc(Character.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return character_data[(int)type].desc;
        } else {
            return character_data_en[(int)type].desc;
        }
    }
    /// <summary>
    /// Both branches read size[0] because each language has its own record. Here size[0] is the
    /// name's size, and size[1], read by CharacterDescSize, is the description's.
    /// </summary>
    public float CharacterNameSize(Character.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return character_data[(int)type].size[0];
        } else {
            return character_data_en[(int)type].size[0];
        }
    }
    public float CharacterDescSize(Character.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return character_data[(int)type].size[1];
        } else {
            return character_data_en[(int)type].size[1];
        }
    }
    /// <summary>
    /// Returns the whole entry, so a caller gets the text and its layout vectors from one lookup.
    /// id indexes that character's data array in the active language.
    /// </summary>
    public Serif.Data SerifData(Character.eTYPE type, int id) {
        if (o.d.lang == Data.eLANG.JA) {
            return serif[(int)type].data[id];
        } else {
            return serif_en[(int)type].data[id];
        }
    }
    /// <summary>
    /// Gives the same value as SerifData(type, id).size.
    /// </summary>
    public float SerifSize(Character.eTYPE type, int id) {
        if (o.d.lang == Data.eLANG.JA) {
            return serif[(int)type].data[id].size;
        } else {
            return serif_en[(int)type].data[id].size;
        }
    }
    //----------------------------------------
    [Serializable] public class ItemData : TextClass {
        public string name;
        public string desc;

        public ItemData() {
            name = string.Empty;
            desc = string.Empty;
        }
    }
    /// <summary>
    /// These are parallel arrays keyed by Data.eITEM. As with characters, size[0] is the name's
    /// size and size[1] the description's in both languages.
    /// </summary>
    public ItemData[] item_data = new ItemData[(int)Data.eITEM.MAX];
    public ItemData[] item_data_en = new ItemData[(int)Data.eITEM.MAX];
    public string ItemName(Data.eITEM item) {
        if (o.d.lang == Data.eLANG.JA) {
            return item_data[(int)item].name;
        } else {
            return item_data_en[(int)item].name;
        }
    }
    public string ItemDesc(Data.eITEM item) {
        if (o.d.lang == Data.eLANG.JA) {
            return item_data[(int)item].desc;
        } else {
            return item_data_en[(int)item].desc;
        }
    }
    /// <summary>
    /// The slot choice depends on the field and not on the language: the name size is always slot
    /// 0, and ItemDescSize reads slot 1.
    /// </summary>
    public float ItemNameSize(Data.eITEM item) {
        if (o.d.lang == Data.eLANG.JA) {
            return item_data[(int)item].size[0];
        } else {
            return item_data_en[(int)item].size[0];
        }
    }
    public float ItemDescSize(Data.eITEM item) {
        if (o.d.lang == Data.eLANG.JA) {
            return item_data[(int)item].size[1];
        } else {
            return item_data_en[(int)item].size[1];
        }
    }
    //-----------------------------------------------------------
    [Serializable] public class BoxCategory : TextClass {
        public string name;
        public string desc;

        public BoxCategory() {
            name = string.Empty;
            desc = string.Empty;
        }
    }
    /// <summary>
    /// These are parallel arrays keyed by BoxManager.eCATEGORY, following the same name/description
    /// size layout as items.
    /// </summary>
    public BoxCategory[] box_category = new BoxCategory[(int)BoxManager.eCATEGORY.MAX];
    public BoxCategory[] box_category_en = new BoxCategory[(int)BoxManager.eCATEGORY.MAX];
    /// <summary>
    /// A single record holding both languages. RetryDescSize therefore reads size[0] for Japanese
    /// and size[1] otherwise.
    /// </summary>
    [Serializable] public class RetryData : TextClass {
        public string str;
        public string str_en;

        public RetryData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    public RetryData box_retry = new RetryData();
    [Serializable] public class VideoData : TextClass {
        public string str;
        public string str_en;

        public VideoData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    public VideoData video = new VideoData();
    [Serializable] public class FailedItem : TextClass {
        public string str;
        public string str_en;

        public FailedItem() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Indexed by the int value of Item.eUSE_ITEM_RESULT. Each record holds both languages, so
    /// size[0] and size[1] are the Japanese and other-language sizes.
    /// </summary>
    public FailedItem[] failed_item = new FailedItem[(int)Item.eUSE_ITEM_RESULT.MAX];
    public string CategoryName(BoxManager.eCATEGORY category) {
        if (o.d.lang == Data.eLANG.JA) {
            return box_category[(int)category].name;
        } else {
            return box_category_en[(int)category].name;
        }
    }
    public string CategoryDesc(BoxManager.eCATEGORY category) {
        if (o.d.lang == Data.eLANG.JA) {
            return box_category[(int)category].desc;
        } else {
            return box_category_en[(int)category].desc;
        }
    }
    public float CategoryNameSize(BoxManager.eCATEGORY category) {
        if (o.d.lang == Data.eLANG.JA) {
            return box_category[(int)category].size[0];
        } else {
            return box_category_en[(int)category].size[0];
        }
    }
    /// <summary>
    /// Reads slot 1 of the active language's category record, which is the description's size.
    /// </summary>
    public float CategoryDescSize(BoxManager.eCATEGORY category) {
        if (o.d.lang == Data.eLANG.JA) {
            return box_category[(int)category].size[1];
        } else {
            return box_category_en[(int)category].size[1];
        }
    }
    public string RetryDesc() {
        if (o.d.lang == Data.eLANG.JA) {
            return box_retry.str;
        } else {
            return box_retry.str_en;
        }
    }
    /// <summary>
    /// The non-JA branch needs box_retry.size to have at least two elements.
    /// </summary>
    public float RetryDescSize() {
        if (o.d.lang == Data.eLANG.JA) {
            return box_retry.size[0];
        } else {
            return box_retry.size[1];;
        }
    }
    public string VideoDesc() {
        if (o.d.lang == Data.eLANG.JA) {
            return video.str;
        } else {
            return video.str_en;
        }
    }
    public float VideoDescSize() {
        if (o.d.lang == Data.eLANG.JA) {
            return video.size[0];
        } else {
            return video.size[1];;
        }
    }
    public string ItemFailed(Item.eUSE_ITEM_RESULT result) {
        if (o.d.lang == Data.eLANG.JA) {
            return failed_item[(int)result].str;
        } else {
            return failed_item[(int)result].str_en;
        }
    }
    public float ItemFailedSize(Item.eUSE_ITEM_RESULT result) {
        if (o.d.lang == Data.eLANG.JA) {
            return failed_item[(int)result].size[0];
        } else {
            return failed_item[(int)result].size[1];
        }
    }
    //-----------------------------------------------------------
    [Serializable] public class TitleData : TextClass {
        public string str;

        public TitleData() {
            str = string.Empty;
        }
    }
    /// <summary>
    /// These have no initializer, so their lengths come only from serialized data. The two
    /// languages may hold different counts, which TitleTextLength reflects.
    /// </summary>
    public TitleData[] title;
    public TitleData[] title_en;
    [Serializable] public class InfoData : TextClass {
        public string str;
        public string str_en;

        public InfoData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Indexed by Info.eINFO. Each record holds both languages.
    /// </summary>
    public InfoData[] info = new InfoData[(int)Info.eINFO.MAX];
    [Serializable] public class Diary : TextClass {
        public string text;

        public Diary() {
            text = string.Empty;
        }
    }
    public Diary[] diary;
    public Diary[] diary_en;
    [Serializable] public class Doc : TextClass {
        public string text;

        public Doc() {
            text = string.Empty;
        }
    }
    public Doc[] doc;
    public Doc[] doc_en;
    [Serializable] public class Letter : TextClass {
        public string text;

        public Letter() {
            text = string.Empty;
        }
    }
    public Letter[] letter;
    public Letter[] letter_en;

    [Serializable] public class KeyData : TextClass {
        public string str;
        public string str_en;

        public KeyData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Indexed by Data.eKEY. Its strings also supply the bracketed prefix in the two-argument
    /// InfoText.
    /// </summary>
    public KeyData[] key = new KeyData[(int)Data.eKEY.MAX];
    [Serializable] public class HintData : TextClass {
        public string str;
        public string str_en;

        public HintData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Indexed by Data.eEVENT, one hint record per event value below MAX.
    /// </summary>
    public HintData[] hint = new HintData[(int)Data.eEVENT.MAX];
    [Serializable] public class AchievementData : TextClass {
        public string name;
        public string desc;

        public AchievementData() {
            name = string.Empty;
            desc = string.Empty;
        }
    }
    public AchievementData[] achievement = new AchievementData[(int)Data.eACHIEVEMENT.MAX];
    public AchievementData[] achievement_en = new AchievementData[(int)Data.eACHIEVEMENT.MAX];
    [Serializable] public class NoticeData : TextClass {
        public string[] text;
        public string[] text_en;
    }
    /// <summary>
    /// Has a fixed eight slots, indexed by (int)Notice.eTYPE, so that enum's values must stay below
    /// 8.
    /// </summary>
    public NoticeData[] notice = new NoticeData[8];
    [Serializable] public class VasesTextData : TextClass {
        public string str;
        public string str_en;

        public VasesTextData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Has a fixed twelve slots, indexed directly by the caller's int. VasesTextSize reads slot 0
    /// unless given an id.
    /// </summary>
    public VasesTextData[] vases_text = new VasesTextData[12];
    [Serializable] public class KeyDesc : TextClass {
        public string str;
        public string str_en;

        public KeyDesc() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Has seven slots. KeyDescSize reads only key_desc[0], so that entry's sizes apply to every
    /// key description.
    /// </summary>
    public KeyDesc[] key_desc = new KeyDesc[7];
    [Serializable] public class Spot : TextClass {
        public string str;
        public string str_en;

        public Spot() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    /// <summary>
    /// Indexed by Area.eSPOT. SpotSize reads spot[0], so that entry's sizes serve all spots.
    /// </summary>
    public Spot[] spot = new Spot[(int)Area.eSPOT.MAX];
    [Serializable] public class PurchaseData : TextClass {
        /// <summary>
        /// Each value indexes purchase_text. MAX only sizes the array and is not a valid index.
        /// </summary>
        public enum eTYPE {
            ADS_DESC,
            DONATION_DESC,

            ADS_TITLE,
            DONATION_TITLE,

            ADS_SUCCESS,
            DONATION_SUCCESS,

            FAILURE,

            MAX
        }
        public string str;
        public string str_en;

        public PurchaseData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    public PurchaseData[] purchase_text = new PurchaseData[(int)PurchaseData.eTYPE.MAX];
    [Serializable] public class SteamData : TextClass {
        /// <summary>
        /// Each value indexes steam_text, and MAX sizes the array.
        /// </summary>
        public enum eTYPE {
            HINT_TIPS,
            HINT_PROMPT,

            MAX
        }
        public string str;
        public string str_en;

        public SteamData() {
            str = string.Empty;
            str_en = string.Empty;
        }
    }
    public SteamData[] steam_text = new SteamData[(int)SteamData.eTYPE.MAX];

    //--------------------------------------

    public string VasesText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return vases_text[index].str;
        } else {
            return vases_text[index].str_en;
        }
    }
    /// <summary>
    /// id defaults to 0, so a call with no argument returns the first entry's size for the active
    /// language.
    /// </summary>
    public float VasesTextSize(int id = 0) {
        if (o.d.lang == Data.eLANG.JA) {
            return vases_text[id].size[0];
        } else {
            return vases_text[id].size[1];
        }
    }
    public string KeyDescText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return key_desc[index].str;
        } else {
            return key_desc[index].str_en;
        }
    }
    /// <summary>
    /// Takes one shared size from key_desc[0]. Slot 0 is Japanese and slot 1 the other language.
    /// </summary>
    public float KeyDescSize() {
        if (o.d.lang == Data.eLANG.JA) {
            return key_desc[0].size[0];
        } else {
            return key_desc[0].size[1];
        }
    }
    public string SpotText(Area.eSPOT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return spot[(int)id].str;
        } else {
            return spot[(int)id].str_en;
        }
    }
    /// <summary>
    /// Takes one shared size from spot[0] for every Area.eSPOT entry.
    /// </summary>
    public float SpotSize() {
        if (o.d.lang == Data.eLANG.JA) {
            return spot[0].size[0];
        } else {
            return spot[0].size[1];
        }
    }
    public string PurchasesText(PurchaseData.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return purchase_text[(int)type].str;
        } else {
            return purchase_text[(int)type].str_en;
        }
    }
    public float PurchasesTextSize(PurchaseData.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return purchase_text[(int)type].size[0];
        } else {
            return purchase_text[(int)type].size[1];
        }
    }
    public string SteamText(SteamData.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return steam_text[(int)type].str;
        } else {
            return steam_text[(int)type].str_en;
        }
    }
    public float SteamTextSize(SteamData.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return steam_text[(int)type].size[0];
        } else {
            return steam_text[(int)type].size[1];
        }
    }
    //---------------------------------
    public string TitleText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return title[index].str;
        } else {
            return title_en[index].str;
        }
    }
    /// <summary>
    /// Returns the length of whichever title array matches the current language.
    /// Title.doOpeningRoll uses it as its loop bound.
    /// </summary>
    public int TitleTextLength() {
        if (o.d.lang == Data.eLANG.JA) {
            return title.Length;
        } else {
            return title_en.Length;
        }
    }
    public float TitleTextSize(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return title[index].size[0];
        } else {
            return title_en[index].size[0];
        }
    }
    public string InfoText(Info.eINFO id) {
        if (o.d.lang == Data.eLANG.JA) {
            return info[(int)id].str;
        } else {
            return info[(int)id].str_en;
        }
    }
    /// <summary>
    /// Puts the key's label in brackets before the info text. For example, a KeyText of "Z" and
    /// info text "Open" gives "[Z] Open". KeyText reads o.d.lang the same way, so both parts come
    /// out in the same language.
    /// </summary>
    public string InfoText(Info.eINFO id, Data.eKEY key) {
        if (o.d.lang == Data.eLANG.JA) {
            return "["+KeyText(key) + "] " + info[(int)id].str;
        }
        else {
            return "["+KeyText(key) + "] " + info[(int)id].str_en;
        }
    }
    public float InfoTextSize(Info.eINFO id) {
        if (o.d.lang == Data.eLANG.JA) {
            return info[(int)id].size[0];
        } else {
            return info[(int)id].size[1];
        }
    }
    /// <summary>
    /// Like the title, doc and letter getters, this one picks between two separate arrays. Their
    /// sizes therefore come from size[0] in both languages.
    /// </summary>
    public string DiaryText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return diary[index].text;
        } else {
            return diary_en[index].text;
        }
    }
    public int DiaryTextLength() {
        if (o.d.lang == Data.eLANG.JA) {
            return diary.Length;
        } else {
            return diary_en.Length;
        }
    }
    public float DiaryTextSize(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return diary[index].size[0];
        } else {
            return diary_en[index].size[0];
        }
    }
    public string DocText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return doc[index].text;
        } else {
            return doc_en[index].text;
        }
    }
    public int DocTextLength() {
        if (o.d.lang == Data.eLANG.JA) {
            return doc.Length;
        } else {
            return doc_en.Length;
        }
    }
    public float DocTextSize(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return doc[index].size[0];
        } else {
            return doc_en[index].size[0];
        }
    }
    public string LetterText(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return letter[index].text;
        } else {
            return letter_en[index].text;
        }
    }
    public int LetterTextLength() {
        if (o.d.lang == Data.eLANG.JA) {
            return letter.Length;
        } else {
            return letter_en.Length;
        }
    }
    public float LetterTextSize(int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return letter[index].size[0];
        } else {
            return letter_en[index].size[0];
        }
    }

    public string KeyText(Data.eKEY id) {
        if (o.d.lang == Data.eLANG.JA) {
            return key[(int)id].str;
        } else {
            return key[(int)id].str_en;
        }
    }
    public float KeyTextSize(Data.eKEY id) {
        if (o.d.lang == Data.eLANG.JA) {
            return key[(int)id].size[0];
        } else {
            return key[(int)id].size[1];
        }
    }
    public string HintText(Data.eEVENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return hint[(int)id].str;
        } else {
            return hint[(int)id].str_en;
        }
    }
    public float HintTextSize(Data.eEVENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return hint[(int)id].size[0];
        } else {
            return hint[(int)id].size[1];
        }
    }
    public string AchievementName(Data.eACHIEVEMENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return achievement[(int)id].name;
        } else {
            return achievement_en[(int)id].name;
        }
    }
    public string AchievementDesc(Data.eACHIEVEMENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return achievement[(int)id].desc;
        } else {
            return achievement_en[(int)id].desc;
        }
    }
    public float AchievementNameSize(Data.eACHIEVEMENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return achievement[(int)id].size[0];
        } else {
            return achievement_en[(int)id].size[0];
        }
    }
    public float AchievementDescSize(Data.eACHIEVEMENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return achievement[(int)id].size[1];
        } else {
            return achievement_en[(int)id].size[1];
        }
    }
    /// <summary>
    /// Returns the name's string Length, which counts UTF-16 code units and not rendered glyphs.
    /// </summary>
    public int AchievementNameLength(Data.eACHIEVEMENT id) {
        if (o.d.lang == Data.eLANG.JA) {
            return achievement[(int)id].name.Length;
        } else {
            return achievement_en[(int)id].name.Length;
        }
    }
    public string NoticeText(Notice.eTYPE type, int index) {
        if (o.d.lang == Data.eLANG.JA) {
            return notice[(int)type].text[index];
        } else {
            return notice[(int)type].text_en[index];
        }
    }
    public int NoticeTextLength(Notice.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return notice[(int)type].text.Length;
        } else {
            return notice[(int)type].text_en.Length;
        }
    }
    /// <summary>
    /// Reads one size per notice type, not per line. Slot 0 is Japanese and slot 1 the other
    /// language.
    /// </summary>
    public float NoticeTextSize(Notice.eTYPE type) {
        if (o.d.lang == Data.eLANG.JA) {
            return notice[(int)type].size[0];
        } else {
            return notice[(int)type].size[1];
        }
    }
}

/// <summary>
/// Keeps its clock state in o.d. The component itself holds only the scale constant and a static
/// list.
/// </summary>
public class TimeMng : MonoBehaviour {
    /// <summary>
    /// This is the number of seconds of scaled frame time per in-game minute. At time_speed 1, one
    /// in-game hour takes 600 seconds.
    /// </summary>
    public const float MINUTE = 10.0f;

    /// <summary>
    /// Static, so it is shared by every TimeMng instance. AddArrowList keeps each type in it at
    /// most once.
    /// </summary>
    public static System.Collections.Generic.List<Character.eTYPE> arrow_character = new System.Collections.Generic.List<Character.eTYPE>();
	
    /// <summary>
    /// The clock moves only in GAME or OPENING mode, and only while o.d.pause is 0 and
    /// o.map._ending is false.
    /// </summary>
    void Update () {
        if (o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.OPENING) {
            if (o.d.pause == 0 && o.map._ending == false) {
                o.d.elapsed_time += Time.deltaTime * o.d.time_speed;
                // Subtracting rather than zeroing keeps the overshoot. For example, 9.95 + 0.1
                // reaches 10.05, so one minute passes and 0.05 carries over. At most one minute
                // advances per frame, so a large delta is worked off over the following frames.
                if (o.d.elapsed_time >= MINUTE) {
                    o.d.elapsed_time -= MINUTE;
                    TimeProgress();
                }
            }
        }
	}
    /// <summary>
    /// Rolls minute 60 over to 0 and increments hour. The hour never wraps here. Calls
    /// o.ui.SetTimeSignage after every minute.
    /// </summary>
    void TimeProgress() {
        o.d.time.minute++;
        if (o.d.time.minute >= 60) {
            o.d.time.minute = 0;
            o.d.time.hour++;
        }
        o.ui.SetTimeSignage();
    }

    /// <summary>
    /// Compares times as hour*100 + minute. This orders correctly only while minutes stay below
    /// 100, and TimeProgress keeps them below 60. For example, 13:05 gives 1305 and 12:59 gives
    /// 1259, so the result is true. Equal times count as passed.
    /// </summary>
    public static bool IsPassedTime(Data.sTIME t, Data.sTIME limit) {
        int now = t.hour * 100 + t.minute;
        int limit_num = limit.hour * 100 + limit.minute;
        if (now >= limit_num) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets pause to 1. Unless steam is false, it also calls PauseSteam on every non-null house of
    /// every layer, skipping empty slots.
    /// </summary>
    public static void Pause(bool steam = true) {
        o.d.SetPause(1);
        o.ui.SetTimeSignage();

        if(steam) {
            for(int i=0; i<o.layer.Length; i++) {
                for(int j=0; j<o.layer[i].house.Length; j++) {
                    if(o.layer[i].house[j] != null) {
                        o.layer[i].house[j].PauseSteam();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Restarts the steam except when the mode is OPENING and o.map._target's type is HERO. In that
    /// case Resume only clears the pause.
    /// </summary>
    public static void Resume() {
        o.d.SetPause(0);
        o.ui.SetTimeSignage();

        if (o.d.mode != Data.eMODE.OPENING || o.map._target._type != Character.eTYPE.HERO) {
            for(int i=0; i<o.layer.Length; i++) {
                for(int j=0; j<o.layer[i].house.Length; j++) {
                    if(o.layer[i].house[j] != null) {
                        o.layer[i].house[j].PlaySteam();
                    }
                }
            }
        }
    }

    /// <summary>
    /// IGNORE is never stored, and a type already present is not added again. Because of that, the
    /// single Remove in RemoveArrowList is enough to take a type fully out of the list.
    /// </summary>
    public static void AddArrowList(Character.eTYPE arrow_type) {
        if(arrow_type != Character.eTYPE.IGNORE) {
            if (arrow_character.Contains(arrow_type) == false) {
                arrow_character.Add(arrow_type);
            }
        }
    }
    public static void RemoveArrowList(Character.eTYPE arrow_type) {
        if(arrow_type != Character.eTYPE.IGNORE) {
            arrow_character.Remove(arrow_type);
        }
    }
    public static bool IsArrow(Character.eTYPE type) {
        return arrow_character.Contains(type);
    }

    /// <summary>
    /// Returns a new list of the current entries, so callers can iterate over it while AddArrowList
    /// and RemoveArrowList change the static list.
    /// </summary>
    public static List<Character.eTYPE> GetArrowList() {
        return new List<Character.eTYPE>(arrow_character);
    }
}
