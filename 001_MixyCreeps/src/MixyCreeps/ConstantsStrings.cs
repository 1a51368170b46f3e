/*
 * Central string keys. EventNames holds the names that EventManager posters and listeners match
 * exactly. FX_CLIP holds the sound clip names used for effects. The two classes don't depend on
 * each other.
 */
using UnityEngine;

namespace MixyCreeps
{
    /// <summary>
    /// Matching is by exact string value: AnalyticsManager subscribes with literals equal to these
    /// values, so changing a value here silently detaches those listeners.
    /// </summary>
    public static class EventNames
    {
        public const string GOTO = "GOTO";
        public const string WIN = "WIN";
        public const string END_UNLOCK_LEVEL = "END_UNLOCK_LEVEL";
        public const string BUY_ESSENCE = "BUY_ESSENCE";
        public const string SELL_ESSENCE = "SELL_ESSENCE";
        public const string OPEN_POPUP = "OPEN_POPUP";
        public const string CLOSE_POPUP = "CLOSE_POPUP";
        public const string BACK = "BACK";
        public const string SCROLL_TO_CHILD_SELECT = "SCROLL_TO_CHILD_SELECT";
        public const string SCROLL_TO_MIX = "SCROLL_TO_MIX";
        public const string START_MIX_SEQUENCE = "START_MIX_SEQUENCE";
        public const string END_MIX_SEQUENCE = "END_MIX_SEQUENCE";

        public const string INIT_LEVEL = "INIT_LEVEL";
        public const string LEVEL_READY = "LEVEL_READY";
        public const string LEVEL_END = "LEVEL_END";

        public const string TOGGLE_MUTE_FX = "TOGGLE_MUTE_FX";
        public const string TOGGLE_MUTE_MUSIC = "TOGGLE_MUTE_MUSIC";
        public const string CHANGE_VOLUME_FX = "CHANGE_VOLUME_FX";
        public const string CHANGE_VOLUME_MUSIC = "CHANGE_VOLUME_MUSIC";

        public const string TOGGLE_VIBRATION = "TOGGLE_VIBRATION";

        public const string SHOCK = "SHOCK";

        public const string AVAILABLE_VIDEO = "AVAILABLE_VIDEO";
        public const string END_VIDEO = "END_VIDEO";
        public const string RECIEVE_REWARD = "RECIEVE_REWARD";

        public const string ON_BEGIN_END = "ON_BEGIN_END";
        public const string ON_END_END = "ON_END_END";

        public const string ON_LOAD_COMPLETE = "ON_LOAD_COMPLETE";

        public const string PICK_COIN = "PICK_COIN";
        public const string PICK_KEY = "PICK_KEY";
        public const string USE_KEY = "USE_KEY";
        public const string OPEN_DOOR = "OPEN_DOOR";

        /// <summary>
        /// The value ends with a trailing space, so code that types the literal
        /// "ON_COIN_COUNTER_DONE" will not match this event; use the constant.
        /// </summary>
        public const string ON_COIN_COUNTER_DONE = "ON_COIN_COUNTER_DONE ";
        public const string ON_TAP_TO_START = "ON_TAP_TO_START";

        /// <summary>
        /// The value starts with "On_" rather than the name's upper case, so any literal use must
        /// copy this exact casing.
        /// </summary>
        public const string ON_SCENE_LOADED = "On_SCENE_LOADED";

        /// <summary>
        /// These three are static fields rather than const; EventDebugger's reflection over public
        /// static fields still picks them up along with the consts.
        /// </summary>
        public static string START_FX = "START_FX";
        public static string STOP_FX = "STOP_FX";
        public static string TRIGGER_FX = "TRIGGER_FX";
    }

    /// <summary>
    /// Values are clip names looked up elsewhere; names may share a value, as COLLECT_CHEST and
    /// ESSENCE_SELL both map to "CreepSell" and so play the same clip.
    /// </summary>
    public static class FX_CLIP
    {
        public static string ESSENCE_GRAB = "CreepGrab";
        public static string ESSENCE_RELEASE = "SelectCreep";
        public static string ESSENCE_SELL = "CreepSell";
        public static string COIN_PICKUP = "CoinPickup";
        public static string KEY_PICKUP = "CollectKey";
        public static string WALL_IMPACT = "ImpactWall";
        public static string WALL_DESTRUCTION = "DemolishWall";
        public static string MINE_EXPLODE = "Bomb";
        public static string DOOR_OPEN = "OpenDoor";
        public static string DOOR_DRAG = "DragDoor";
        public static string UNLOCK_CHEST = "UnlockChest";
        public static string COLLECT_CHEST = "CreepSell";
        public static string BALLON_ON_DOWN = "BalloonOnDown";
        public static string CUCKOO_FLAMES = "CuckooFlames";
        public static string COCKOO_LAUNCH = "CuckooLaunch";
        public static string DRAGON_TURN = "DragonTurn";
        public static string FLAPPY_HORN_FLAP = "FlappyHornFlap";
        public static string MINI_CLONE_FLAP = "MiniCloneFlap";
        public static string MECHA_STEP = "MechaStep";
        public static string ORIGAMI_WING_BLOW = "OrigamiWindBlow";
        public static string ROCKET_LAUNCH = "RocketLaunch";
        public static string ROCKET_PHASE = "RocketPhase";
        public static string RUBBER_CHICKEN_LAUNCH = "RubberChickenLaunch";
        public static string RUBBER_CHICKEN_STRENCH = "RubberChickenStretch";
        public static string STATUE_TELEPORT = "StatueTeleport";
        public static string UFO_FLIGHT = "UFOFlight";
        public static string VINE_WHIP = "VineWhip";
        public static string WANYUDO_REPEL= "WanyudoRepel";
    }
}
