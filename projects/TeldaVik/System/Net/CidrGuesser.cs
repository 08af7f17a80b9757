/*
 * Declares an All/Usable filter choice and an interface that guesses an IP string's CIDR prefix
 * length.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Net
{
    public enum FilterEnum
    {
        All,
        Usable
    }

    public interface ICidrGuess
    {
        bool TryGuessCidr(string ip, out byte cidr);
    }
}
