using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TeldaVik.Utils.WMI
{
    /// <summary>
    /// Local account names. The names have the same form as the current user's name, so the two
    /// can be compared.
    /// </summary>
    public static class WindowsAccounts
    {
        private const int FILTER_NORMAL_ACCOUNT = 2;
        private const int MAX_PREFERRED_LENGTH = -1;
        private const int NERR_Success = 0;
        private const int ERROR_MORE_DATA = 234;

        [DllImport("netapi32.dll")]
        private static extern int NetUserEnum([MarshalAs(UnmanagedType.LPWStr)] string servername, int level, int filter,
            out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, ref int resume_handle);

        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>
        /// The logged-on user's account name (no domain part; it is also used in pipe and event
        /// names).
        /// </summary>
        public static string getCurrentUserFullname()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// The names of the local normal user accounts (NetUserEnum level 0).
        /// </summary>
        public static List<string> getAccountsFullname()
        {
            var accounts = new List<string>();
            int resume = 0;
            int result;
            do
            {
                IntPtr buffer;
                int read, total;
                result = NetUserEnum(null, 0, FILTER_NORMAL_ACCOUNT, out buffer, MAX_PREFERRED_LENGTH, out read, out total, ref resume);
                if (result == NERR_Success || result == ERROR_MORE_DATA)
                {
                    int size = Marshal.SizeOf(typeof(USER_INFO_0));
                    for (int i = 0; i < read; i++)
                    {
                        var info = (USER_INFO_0)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(USER_INFO_0));
                        accounts.Add(info.name);
                    }
                }
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            } while (result == ERROR_MORE_DATA);
            return accounts;
        }
    }
}
