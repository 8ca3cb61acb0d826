/*
 * Holds the program's shared global state and small helpers in one static class: display
 * constants, brushes and colors, game parameters, combat tables, images, sound players and a
 * shared random generator. Button names are packed into colon-separated strings and unpacked
 * again, and front/region/sector names such as "e17aBtn" are parsed into their parts. The
 * end-of-game checks read the static Parms and Work fields, so those must be assigned before
 * IsGameOver, IsGameLoss or GetFrontByName is called. Two wrappers run a delegate, then log and
 * display any exception it throws instead of letting it propagate.
 */
namespace Crisis
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Media;
    using System.Windows.Forms;
    using NLog;

    public static class Utility
    {
        /// <summary>
        /// Signature accepted by Arg1ExceptionLogging: one untyped argument that is passed through
        /// unchanged.
        /// </summary>
        public delegate void Arg1Action(object arg1);

        /// <summary>
        /// Parameterless signature accepted by ButtonActionExceptionLogging.
        /// </summary>
        public delegate void ButtonAction();

        /// <summary>
        /// Shared by both exception-logging wrappers, so their entries are recorded under this
        /// class's logger name.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sentinel index: IsGameLoss treats any front whose RegionsValue.CurIdxValue equals this
        /// value as lost.
        /// </summary>
        public const int FRONT_LOSS = -999;

        /// <summary>
        /// These fields hold stock System.Drawing brushes, which belong to the framework and must
        /// not be disposed by callers; readonly only stops the references from being replaced.
        /// </summary>
        public static readonly Brush HappyBrush = Brushes.Green;

        public static readonly Brush NormalBrush = Brushes.Black;

        public static readonly Brush UnhappyBrush = Brushes.DarkRed;

        public static readonly Brush WarnBrush = Brushes.Gold;

        public static readonly Brush HeaderBrush = Brushes.Blue;

        /// <summary>
        /// Explicit values 0 to 3. IsAllied counts only 1 and 2 as allied, and the color and name
        /// lookups fall to their default branch for UNKNOWN or for any other integer cast to Side.
        /// </summary>
        public enum Side : int
        {
            AXIS = 0,
            WESTALLY = 1,
            EASTALLY = 2, 
            UNKNOWN = 3
        }

        /// <summary>
        /// The display mode of the regular panels
        /// </summary>
        public enum DisplayMode : int
        {
            /// <summary>
            /// Values are implicit and numbered from 0 in declaration order, so inserting or
            /// reordering entries changes the integer of every later mode.
            /// </summary>
            PRODUCTION,
            GOMISC,
            GOINDUSTRY,
            INDUSTRY,
            PREV_GROUND,
            CUR_GROUND,
            RESOLVE_GROUND,
            PREV_AIR,
            FRONT,
            CUR_AIR,
            TITLE,
            NEXTROUND,
            NEXTTURN,
            NONE,
            AADefend,
            NEW_FIRECAST_PLAYER,
            DECLARE_EVENT,
            NEW_SEASON_ACTIONS
        }

        /// <summary>
        /// As const fields these values are compiled into every reader, so changing them requires
        /// rebuilding that code.
        /// </summary>
        public const int NORMAL_BOX_WIDTH = 60;

        public const int NORMAL_BOX_HEIGHT = 30;

        public const int SCREEN_WIDTH = 1490;

        public const int SCREEN_HEIGHT = 720;

        public static string FormatSlashTime(DateTime aTurn)
        {
            // Month and day have no leading zeros and the year has four digits; the "/" is
            // replaced by the current culture's date separator.
            return aTurn.ToString("M/d/yyyy");
        }

        public static string FormatWordTime(DateTime aTurn)
        {
            // Four or more M's give the full month name in the current culture's language,
            // followed by the day without a leading zero.
            return aTurn.ToString("MMMMM d, yyyy");
        }

        /// <summary>
        /// Display toggles that default to false; nothing in this class sets or reads them.
        /// </summary>
        public static bool ShowRanges { get; set; }

        public static bool ShowFronts { get; set; }

        public static bool ShowAa { get; set; }

        /// <summary>
        /// Create one of the buttons' name
        /// </summary>
        /// <param name="aButtonName">The string that refers to the general button</param>
        /// <param name="aArg1">May be regionnum or site id or other</param>
        /// <param name="aArg2">May be null or some other name, or air force id</param>
        /// <returns>All in one string</returns>
        public static string PackButtonNameGeneral(string aButtonName, string aArg1, string aArg2)
        {
            // No escaping is done, so a colon inside any part shifts the fields when unpacked. A
            // null part concatenates as empty, e.g. ("Site", "12", null) gives "Site:12:".
            return aButtonName + ":" + aArg1 + ":" + aArg2;
        }

        /// <summary>
        /// Obtain the string that is the button's name
        /// </summary>
        /// <param name="aBtnName">The name concatenated</param>
        /// <param name="aButton">The general button type</param>
        /// <param name="arg1">Region num</param>
        /// <param name="arg2">Region name or other info</param>
        public static void UnPackButtonNameGeneral(
            string aBtnName, out string aButton, out string arg1, out string arg2)
        {
            // Splits on every colon. Missing parts become "" and anything after the third part is
            // dropped, e.g. "Site:12" yields arg2 = "". A null name throws.
            string[] divvied = aBtnName.Split(':');
            aButton = divvied.Length > 0 ? divvied[0] : "";
            arg1 = divvied.Length > 1 ? divvied[1] : "";
            arg2 = divvied.Length > 2 ? divvied[2] : "";
        }

        /// <summary>
        /// Is the game over? Either win or loss, whichever happens first
        /// </summary>
        /// <returns>true if game has ended</returns>
        public static bool IsGameOver()
        {
            // Turns are still playable up to and including EndTurn; only a turn past it ends the
            // game. The loss check runs after that.
            if (Work.CurrentTurn > Parms.EndTurn)
            {
                return true;
            }
            else if (IsGameLoss())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is the game lost?
        /// </summary>
        /// <returns>true if lost</returns>
        public static bool IsGameLoss()
        {
            FrontItem west = Work.Fronts.GetFrontByName("Western");
            FrontItem east = Work.Fronts.GetFrontByName("Eastern");
            FrontItem center = Work.Fronts.GetFrontByName("Central");
            // A missing Central front is treated as a loss by itself.
            if (center == null)
            {
                return true;
            }
            // A single front at the FRONT_LOSS index is enough to lose.
            foreach (FrontItem fi in Work.Fronts)
            {
                if (fi.RegionsValue.CurIdxValue == FRONT_LOSS)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any exception is caught and not rethrown, so the caller carries on afterwards. The
        /// dialog shows ex.ToString(), which includes the stack trace, centered with an OK button.
        /// </summary>
        public static void Arg1ExceptionLogging(Arg1Action aMethod, object aArg, string aCaller, string aDesc)
        {
            try
            {
                aMethod(aArg);
            }
            catch (Exception ex)
            {
                logger.Error(aCaller + ": got ex: " + ex);
                ResultBox.ShowError(aDesc + " got ex: " + ex, null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Same pattern as Arg1ExceptionLogging, but the dialog shows only ex.Message while the log
        /// still records the full exception text.
        /// </summary>
        public static void ButtonActionExceptionLogging(ButtonAction aMethod, string aCaller, string aDesc)
        {
            try
            {
                aMethod();
            }
            catch (Exception ex)
            {
                logger.Error(aCaller + ": got ex: " + ex);
                ResultBox.ShowError(aDesc + " got ex: " + ex.Message);
            }
        }

        /// <summary>
        /// Describes whether this indicates nation on somebody's side
        /// </summary>
        /// <param name="aSide">The side being questioned</param>
        /// <returns>true if allied</returns>
        public static bool IsAllied(Side aSide)
        {
            return (aSide == Side.WESTALLY || aSide == Side.EASTALLY);
        }

        /// <summary>
        /// Return front item for passed name
        /// </summary>
        /// <param name="aFrontName">The name of the front</param>
        /// <returns>The front</returns>
        public static FrontItem GetFrontByName(string aFrontName)
        {
            // Thin pass-through that needs Work assigned; the result is whatever Work.Fronts
            // returns for that name.
            return Work.Fronts.GetFrontByName(aFrontName);
        }

        /// <summary>
        /// Splits region numbers at 55: for example 54 gives "e", 55 gives "c" and 56 gives "w".
        /// Negative numbers also give "e".
        /// </summary>
        public static string RegionNumToFront(int i)
        {
            if (i < 55)
            {
                return "e";
            }
            else if (i > 55)
            {
                return "w";
            }
            return "c";
        }

        public static Color GetBackColorForSide(Side aSide)
        {
            switch (aSide)
            {
                case Side.AXIS:
                    return Color.LightBlue;
                case Side.WESTALLY:
                    return Color.LightGreen;
                case Side.EASTALLY:
                    return Color.Pink;
                default:
                    return Color.Gray;
            }
        }

        /// <summary>
        /// Return the color for the passed site type's background
        /// </summary>
        /// <param name="sType">The site to respond to</param>
        /// <returns>The color to be used as background</returns>
        public static Color GetBackColor(SiteItem.SType sType)
        {
            // Air and panzer types of the same tier share one color. The colors are read from
            // mutable static fields, so reassigning a field changes what this returns.
            switch (sType)
            {
                case SiteItem.SType.AIRADV:
                case SiteItem.SType.PZADV:
                    return AdvColor;
                case SiteItem.SType.AIRBAS:
                case SiteItem.SType.PZBAS:
                    return BasColor;
                case SiteItem.SType.AIRINT:
                case SiteItem.SType.PZINT:
                    return IntColor;
                case SiteItem.SType.AIRJET:
                case SiteItem.SType.PZMONSTER:
                    return MonsterColor;
                case SiteItem.SType.ARMY:
                    return ArmyColor;
                case SiteItem.SType.SPECIAL1:
                case SiteItem.SType.SPECIAL2:
                    return SpecialColor;
                case SiteItem.SType.INVASION:
                case SiteItem.SType.UBOAT:
                    return InvasionColor;
                default:
                    return UnknownColor;

            }
        }

        /// <summary>
        /// Both start null and nothing in this class assigns them.
        /// </summary>
        public static ResourceImages Rii = null;

        public static GameStateList Gsl = null;

        /// <summary>
        /// Unlike the brushes these are not readonly, so they can be reassigned at run time.
        /// </summary>
        public static Color BasColor = Color.Green;

        public static Color IntColor = Color.Gold;

        public static Color AdvColor = Color.Purple;

        public static Color MonsterColor = Color.LightBlue;

        public static Color ArmyColor = Color.Orange;

        public static Color SpecialColor = Color.Brown;

        public static Color InvasionColor = Color.DarkBlue;

        public static Color UnknownColor = Color.Gray;

        public static Image byteArrayToImage(byte[] byteArrayIn)
        {
            //Read back the image
            MemoryStream ms = new MemoryStream(byteArrayIn);
            // The MemoryStream is left open because GDI+ needs the source stream for as long as
            // the returned Image is used.
            return Image.FromStream(ms);
        }

        public static byte[] imageToByteArray(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // Always encodes as PNG, whatever format the image was loaded from. ToArray copies
            // only the bytes actually written.
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();
        }

        /// <summary>
        /// Translate from the owner (side) value to the display name
        /// </summary>
        /// <param name="side">The side to respond to</param>
        /// <returns>The name</returns>
        public static string OwnerNameFromSide(Side side)
        {
            switch (side)
            {
                case Side.AXIS:
                    return "AXIS";
                case Side.EASTALLY:
                    return "Soviets";
                case Side.WESTALLY:
                    return "Western Allies";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Pull out the front, region number, and sector from the string
        /// </summary>
        /// <param name="aCombined">The string that looks like e17a, optionally ending in Btn</param>
        /// <param name="aFront">the front identifier, e/c/w</param>
        /// <param name="aRegionNum">the region number</param>
        /// <param name="aSector">the sector identifier, a to e</param>
        /// <returns>true if successful parse</returns>
        public static bool FrontInfoFromCombinedName(
            string aCombined, out string aFront, out int aRegionNum, out string aSector)
        {
            string clipped = aCombined;
            if (aCombined.EndsWith("Btn"))
            {
                clipped = aCombined.Remove(aCombined.Length - "Btn".Length);
            }
            aFront = null;
            aRegionNum = -1;
            aSector = null;
            // An empty string throws here on clipped[0]. The out values are already reset above,
            // so on a false return aFront, aRegionNum and aSector hold "?", -1 or null depending
            // on which step failed.
            switch (clipped[0])
            {
                case 'e':
                    aFront = "e";
                    break;
                case 'c':
                    aFront = "c";
                    break;
                case 'w':
                    aFront = "w";
                    break;
                default:
                    aFront = "?";
                    return false;
            }
            // Example: "e17aBtn" is clipped to "e17a", so the front is "e" and the sector is "a".
            switch (clipped[clipped.Length - 1])
            {
                case 'a':
                    aSector = "a";
                    break;
                case 'b':
                    aSector = "b";
                    break;
                case 'c':
                    aSector = "c";
                    break;
                case 'd':
                    aSector = "d";
                    break;
                case 'e':
                    aSector = "e";
                    break;
                default:
                    aSector = "?";
                    return false;
            }
            int parsedInt;
            // Takes the characters between the first and last, "17" in the example, giving 17 and
            // true. "ee" leaves an empty middle and returns false, while a single character such
            // as "e" makes Substring throw. Negative numbers such as "e-3a" are rejected.
            if (!int.TryParse(clipped.Substring(1, clipped.Length - 2), out parsedInt) || parsedInt < 0)
            {
                aRegionNum = -1;
                return false;
            }
            else
            {
                aRegionNum = parsedInt;
                return true;
            }
        }

        public static int NullIntToMinus(object aSiteId)
        {
            // A boxed int unboxes to a value. A null argument, or a box of any other type such as
            // a long, yields no value and returns -1, which looks the same as a stored -1.
            Nullable<int> si = aSiteId as Nullable<int>;
            if (si.HasValue)
            {
                return si.Value;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// A single instance created when the class is first used, so every caller draws from the
        /// same sequence.
        /// </summary>
        public static Random rnd = new Random();

        #region ParmItems

        /// <summary>
        /// These stay null until assigned; IsGameOver, IsGameLoss and GetFrontByName dereference
        /// Parms and Work.
        /// </summary>
        public static ParmsItem Parms;
        public static WorkingValues Work;
        public static AirCombatTables Acts;
        public static GroundCombatTables Gcts;

        #endregion

        /// <summary>
        /// Null until assigned; nothing in this class creates the image or the drawer list.
        /// </summary>
        public static Bitmap ErrorImage;

        public static List<Drawer> DrawL;
        /// <summary>
        /// As a const, this value is compiled into every reader.
        /// </summary>
        public const int INFLUENCE_PER_TURN = 35;

        /// <summary>
        /// Every player starts null, so each one must be assigned before Play is called on it.
        /// </summary>
        public static System.Media.SoundPlayer mSirenSound = null;
        public static System.Media.SoundPlayer mModVictorySound = null;
        public static System.Media.SoundPlayer mPanzerliedWin = null;
        public static System.Media.SoundPlayer mPanzerliedOpen = null;
        public static System.Media.SoundPlayer mDefeatSound = null;
        public static System.Media.SoundPlayer mBuildSound = null;
        public static System.Media.SoundPlayer mFireSound1 = null;
        public static System.Media.SoundPlayer mFireSound2 = null;
        public static System.Media.SoundPlayer mTkoffSound = null;
        public static System.Media.SoundPlayer mTkMoveSound1 = null;
        public static System.Media.SoundPlayer mTkMoveSound2 = null;
        public static System.Media.SoundPlayer mCashSound = null;
        public static System.Media.SoundPlayer mTypeKeySound = null;

    }
}
