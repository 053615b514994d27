/*
 * Converts drive-letter paths to UNC paths with WNetGetUniversalName, returning the UNC form only
 * when the current Windows user's ACL rules grant read access to it, and the input path otherwise.
 * One unmanaged buffer, its recorded size and a snapshot of the user's security context are kept
 * across calls. Outside the finalizer, they are touched only under a single lock. Dispose or the
 * finalizer frees the buffer, and access rules are checked against the identity captured when
 * RefreshNetMap last ran.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using QUARORIO.Win32;
using QUARORIO.Win32.Wrappers;
using System.Security.Principal;
using BasicTools.Logging;

namespace QUARORIO.Tools.Network
{
    public class FolderShareUtility : IDisposable
    {
        /// <summary>
        /// Holds the Windows identity and principal as they were at construction, so later
        /// impersonation changes go unseen until RefreshNetMap builds a new instance.
        /// </summary>
        private class CurrentUserSecurity
        {
            private readonly WindowsIdentity m_currentUser;
            private readonly WindowsPrincipal m_currentPrincipal;

            /// <summary> Constructor </summary>
            public CurrentUserSecurity()
            {
                m_currentUser = WindowsIdentity.GetCurrent();
                m_currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            }
            /// <summary> Determines if the user has access to a certain directory </summary>
            /// <param name="directoryName"> Directory path </param>
            /// <param name="right"> access rights </param>
            /// <returns> True if the user has access </returns>
            public bool HasAccessToDirectory(String directoryName, FileSystemRights right)
            {
                try
                {
                    DirectorySecurity security = Directory.GetAccessControl(directoryName);
                    if (security == null)
                        return false;

                    AuthorizationRuleCollection acl =  security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                    return HasFileOrDirectoryAccess(right, acl);
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing path or an unreadable ACL, counts as no
                    // access. The directory variant logs it, while the file variant below does
                    // not.
                    Logging.LogException(ex);
                    return false;
                }
            }

            /// <summary> Determines if the user has access to a certain file </summary>
            /// <param name="fileName"> file path </param>
            /// <param name="right"> access rights </param>
            /// <returns> True if the user has access </returns>
            public bool HasAccessToFile(String fileName, FileSystemRights right)
            {
                try
                {
                    FileSecurity security = File.GetAccessControl(fileName);
                    if (security == null)
                        return false;

                    AuthorizationRuleCollection acl = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                    return HasFileOrDirectoryAccess(right, acl);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            /// <summary>
            /// Decides access from the rules that match the user's SID or any group the principal
            /// belongs to. A deny counts only when it covers every requested bit, so asking
            /// Read|Write against a Deny Write rule skips that rule. An explicit deny returns false
            /// at once, even after an explicit allow. Otherwise an explicit allow wins, and an
            /// inherited allow wins only if no inherited deny covers the right. Example: an
            /// inherited Allow ReadAndExecute plus an inherited Deny Read, asking for Read, yields
            /// false.
            /// </summary>
            private bool HasFileOrDirectoryAccess(FileSystemRights right, AuthorizationRuleCollection acl)
            {
                if (acl == null)
                    return false;

                bool allow = false;
                bool inheritedAllow = false;
                bool inheritedDeny = false;

                foreach (FileSystemAccessRule rule in acl)
                {
                    // The cast holds because the rules were requested with
                    // typeof(SecurityIdentifier).
                    if ((m_currentUser.User.Equals(rule.IdentityReference) || m_currentPrincipal.IsInRole((SecurityIdentifier)rule.IdentityReference)))
                    {
                        if (rule.AccessControlType.Equals(AccessControlType.Deny))
                        {
                            if ((rule.FileSystemRights & right) != right)
                                continue;
                            else if (rule.IsInherited)
                                inheritedDeny = true;
                            else
                                return false;
                        }
                        else if (rule.AccessControlType.Equals(AccessControlType.Allow) &&
                                 (rule.FileSystemRights & right) == right)
                        {
                            if (rule.IsInherited)
                                inheritedAllow = true;
                            else
                                allow = true;
                        }
                    }
                }
                if (allow)
                    return true;
                else if (inheritedAllow)
                    return !inheritedDeny;
                else
                    return false;
            }
        }

        private CurrentUserSecurity m_me;

        /// <summary> Util to work with Network Drives/UNC </summary>
        public FolderShareUtility()
        {
            // Field initializers, including m_lock and the 1000-byte size, run before this body,
            // so the lock already exists here.
            RefreshNetMap();
            m_buffer = Marshal.AllocHGlobal((int)m_bufferSize); 
        }
        /// <summary> Refreshes the map Network-Drives </summary>
        public void RefreshNetMap()
        {
            lock (m_lock)
            {
                m_me = new CurrentUserSecurity();
            }
        }

        /// <summary> Resolves a network path - will try to map any drive to UNC </summary>
        /// <param name="path"> input path </param>
        /// <returns> network resolved path </returns>
        public String GetURLFromPath(String path)
        {
            // trivial case
            if (path.StartsWith(@"\\"))
            {
                return path;
            }

            lock (m_lock)
            {
                // use WNetGetUniversalName to get the UNC-path
                UInt32 allocatedSize = m_bufferSize;
                // m_bufferSize is passed by ref, and the API writes the required size into it. The
                // loop grows the buffer and retries until the required size fits what was
                // allocated, and the field keeps the grown size for later calls.
                ErrorCodes ret = Win32APINetworking.WNetGetUniversalName(path, InfoLevel.UNIVERSAL_NAME_INFO_LEVEL, m_buffer, ref m_bufferSize);
                while (m_bufferSize > allocatedSize)
                {
                    m_buffer = Marshal.ReAllocHGlobal(m_buffer, (IntPtr)m_bufferSize);
                    allocatedSize = m_bufferSize;
                    ret = Win32APINetworking.WNetGetUniversalName(path, InfoLevel.UNIVERSAL_NAME_INFO_LEVEL, m_buffer, ref m_bufferSize);
                }
                if (ret == ErrorCodes.NO_ERROR)
                {
                    Marshal.PtrToStructure(m_buffer, m_nameInfo);
                    // If the ACL check finds that the user cannot read the UNC name, it is not
                    // returned and the caller gets the original drive path.
                    if (!m_me.HasAccessToFile(m_nameInfo.lpUniversalName, FileSystemRights.Read))
                    {
                        return path;
                    }
                    return m_nameInfo.lpUniversalName;
                }
                // return inputString if no conversion was possible
                return path;
            }
        }
        #region IDisposable Members
        /// <summary> IDisposable, to invoke IntPtr.Free </summary>
        public void Dispose()
        {
            lock (m_lock)
            {
                CleanUp();
                GC.SuppressFinalize(this);
            }
        }

        private void CleanUp()
        {
            // Resetting the pointer to IntPtr.Zero makes any later call a no-op, so the buffer is
            // freed once.
            if (IntPtr.Zero != m_buffer)
            {
                Marshal.FreeHGlobal(m_buffer);
                m_buffer = IntPtr.Zero;
            }
        }

        ~FolderShareUtility()
        {
            // Runs without the lock and covers instances that were never disposed.
            CleanUp();
        }
        #endregion
        /// <summary>
        /// Reused as the target of each PtrToStructure call, so its lpUniversalName reflects only
        /// the latest successful lookup.
        /// </summary>
        private readonly UNIVERSAL_NAME_INFO m_nameInfo = new UNIVERSAL_NAME_INFO();
        private UInt32 m_bufferSize = 1000;
        private IntPtr m_buffer = IntPtr.Zero;
        private readonly Object m_lock = new Object();
    }
}
