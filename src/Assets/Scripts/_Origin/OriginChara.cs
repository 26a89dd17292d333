/// <summary>
/// Base for character records, holding shared fields that are set through protected setters. Hit
/// points, attack and rank are kept in SecurityInt wrappers behind plain int properties. Name picks
/// the Japanese or English text for the current language, and RGBStrToColor turns six-digit hex
/// text into a Unity color.
/// </summary>
public class OriginChara {

    //生成可能なプレハブ名一覧
    public Id.Prefab[] Prefabs;

    protected string name_ja_;
    protected string name_en_;

    private SecurityInt hp_base_ = new SecurityInt(0);
    private SecurityInt atk_base_ = new SecurityInt(0);
    private SecurityInt rank_ = new SecurityInt(0);

    public string Label { get; protected set; }

    public string Name
    {
        get
        {
            // Any language other than Japanese gets the English name.
            if (CommonData.Language == UnityEngine.SystemLanguage.Japanese)
                return name_ja_;
            return name_en_;
        }
    }

    public string Text { get; protected set; }

    public int Rank { get { return rank_.Value; } protected set { rank_.Value = value; } }

    public ID.JOB_TYPE Job { get; protected set; }

    public string Skill { get; protected set; }

    public OriginSkill OriginSkill { get; protected set; }

    public int Element { get; protected set; }

    public OriginElement OriginElement { get; protected set; }

    public int Weak { get; protected set; }

    public int HpBase { get { return hp_base_.Value; } protected set { hp_base_.Value = value; } }

    public int AtkBase { get { return atk_base_.Value; } protected set { atk_base_.Value = value; } }

    public UnityEngine.Color Color { get; protected set; }

    public UnityEngine.Color Color2 { get; protected set; }

    protected static UnityEngine.Color RGBStrToColor(string str)
    {
        UnityEngine.Color color = new UnityEngine.Color();
        string comp_str = "#" + str + "FF";
        UnityEngine.ColorUtility.TryParseHtmlString(comp_str, out color);
        UnityEngine.Color buff_color = color;
        // Red and blue are swapped after parsing, so the hex digits are read in blue, green, red
        // order: "112233" becomes "#112233FF" and ends up with red 0x33 and blue 0x11, each over
        // 255.
        buff_color.r = color.b;
        buff_color.b = color.r;
        return buff_color;
    }
}
