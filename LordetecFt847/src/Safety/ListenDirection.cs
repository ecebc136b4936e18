/*
 * Names which of two sides, A or B, receives.
 */
namespace Lordetec.Ft847.Safety;

public enum ListenDirection
{
    ReceiveOnA,
    ReceiveOnB
}
