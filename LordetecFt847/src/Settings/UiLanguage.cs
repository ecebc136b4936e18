/*
 * Interface languages with fixed integer values; German is zero, the default.
 */
namespace Lordetec.Ft847.Settings;

public enum UiLanguage
{
    German = 0,
    English = 1,
    Japanese = 2,
    Italian = 3,
    French = 4,
    Spanish = 5,
    PortugueseBrazil = 6
}
