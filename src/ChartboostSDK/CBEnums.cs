/*
 * Declares Chartboost enums for ad-click failure reasons, an Android status-bar mode, and the
 * level categories reported together with a level number. Every member has an explicit number, so
 * reordering members keeps their values. CBLevelType starts at 1, so an unset CBLevelType field
 * holds 0, which names no member.
 */
using System.Linq;

namespace ChartboostSDK
{
    /// <summary>
    /// Values run from 0 to 3 with no gaps.
    /// </summary>
    public enum CBClickError
    {
        //
        // Summary:
        //     Indicates that the URI from the ad-click could not be parsed.
        UriInvalid = 0,
        //
        // Summary:
        //     Indicates that the URI does not represent a recognized resource.
        UriUnrecognized = 1,
        //
        // Summary:
        //     The click failed because an age gate was incomplete.
        AgeGateFailure = 2,
        //
        // Summary:
        //     Indicates an error not covered by other error values.
        Internal = 3,
    }

    //For Android only.
    public enum CBStatusBarBehavior
    {
        /// <summary>
        /// An unassigned field of this type holds 0, which is Ignore.
        /// </summary>
        Ignore = 0,
        RespectButtons = 1,
        Respect = 2,
    }

    /// <summary>
    /// The various level types you will be using in <see cref="Chartboost.setLevel(int, CBLevelType)"/>.
    /// </summary>
    /// <example>
    /// For an example of how to use this see <see cref="Chartboost.setLevel(int, CBLevelType)"/>.
    /// </example>
    public enum CBLevelType
    {
        /// <summary>
        /// Highest level the user has reached in the application.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        /// <summary>
        /// Current segment or area in which the user is currently playing in the app.
        /// </summary>
        CURRENT_AREA = 2,
        /// <summary>
        /// Current level of the character, class, etc.
        /// </summary>
        CHARACTER_LEVEL = 3,
        /// <summary>
        /// User's progression when the notion of level is not restricted to a single number. For example, a character is a warrior at level 12.
        /// </summary>
        OTHER_SEQUENTIAL = 4,
        /// <summary>
        /// User's progression in an abstract sense when the level of the game doesn't apply.
        /// </summary>
        OTHER_NONSEQUENTIAL = 5
    };
}
