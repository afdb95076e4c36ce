/// <summary>
/// A GameCard for trinkets, whose Type decides which of three ID fields identifies it. It also
/// provides static maps from Ben medal IDs to alien characters and from Rook medal IDs to prototool
/// weapons.
/// </summary>
public class TrinketCard : GameCard 
{
    /// <summary>
    /// GameCardView reads BenTrinket when this is Ben10, RookTrinket when it is Rook, and
    /// GenericTrinket when it is None.
    /// </summary>
    public CharacterType Type;
    public BenSpecialTrinketID BenTrinket;
    public RookSpecialTrinketID RookTrinket;
    public GenericTrinketID GenericTrinket;

    /// <summary>
    /// Maps each alien medal to the CharacterType of the same name; for example, HeatblastMedal
    /// gives Heatblast.
    /// </summary>
    public static CharacterType GetAlienFromID(BenSpecialTrinketID p_id)
    {
        switch (p_id)
        {
            case BenSpecialTrinketID.ArmodrilloMedal:
                return CharacterType.Armodrillo;
            case BenSpecialTrinketID.ArticguanaMedal:
                return CharacterType.Articguana;
            case BenSpecialTrinketID.BloxxMedal:
                return CharacterType.Bloxx;
            case BenSpecialTrinketID.CannonboltMedal:
                return CharacterType.Cannonbolt;
            case BenSpecialTrinketID.DiamondheadMedal:
                return CharacterType.Diamondhead;
            case BenSpecialTrinketID.EyeGuyMedal:
                return CharacterType.EyeGuy;
            case BenSpecialTrinketID.FeedbackMedal:
                return CharacterType.Feedback;
            case BenSpecialTrinketID.FourArmsMedal:
                return CharacterType.FourArms;
            case BenSpecialTrinketID.GravattackMedal:
                return CharacterType.Gravattack;
            case BenSpecialTrinketID.HeatblastMedal:
                return CharacterType.Heatblast;
            case BenSpecialTrinketID.KickinHawkMedal:
                return CharacterType.KickinHawk;
            case BenSpecialTrinketID.RathMedal:
                return CharacterType.Rath;
            case BenSpecialTrinketID.ShocksquatchMedal:
                return CharacterType.Shocksquatch;
            case BenSpecialTrinketID.SpidermonkeyMedal:
                return CharacterType.Spidermonkey;
            case BenSpecialTrinketID.WildvineMedal:
                return CharacterType.Wildvine;
            case BenSpecialTrinketID.XLR8Medal:
                return CharacterType.XLR8;
            // Any BenSpecialTrinketID not listed above lands here and yields CharacterType.None.
            default:
                return CharacterType.None;
        }
    }

    /// <summary>
    /// Maps each weapon medal to its ProtoToolType, and unlisted IDs yield ProtoToolType.None.
    /// </summary>
    public static ProtoToolType GetWeaponFromID(RookSpecialTrinketID p_id)
    {
        switch (p_id)
        {
            case RookSpecialTrinketID.BowMedal:
                return ProtoToolType.Bow;
            case RookSpecialTrinketID.DualPistolMedal:
                return ProtoToolType.DualPistol;
            case RookSpecialTrinketID.DualSwordMedal:
                return ProtoToolType.DualSword;
            case RookSpecialTrinketID.NetCasterMedal:
                return ProtoToolType.NetCaster;
            case RookSpecialTrinketID.PistolMedal:
                return ProtoToolType.Pistol;
            case RookSpecialTrinketID.PowerGloveMedal:
                return ProtoToolType.PowerGlove;
            case RookSpecialTrinketID.ProtoShieldMedal:
                return ProtoToolType.ProtoShield;
            case RookSpecialTrinketID.ShotgunMedal:
                return ProtoToolType.Shotgun;
            // This is the only pair whose names differ: PowerSwordMedal maps to Sword.
            case RookSpecialTrinketID.PowerSwordMedal:
                return ProtoToolType.Sword;
            case RookSpecialTrinketID.WhipMedal:
                return ProtoToolType.Whip;
            default:
                return ProtoToolType.None;
        }
    }
}
