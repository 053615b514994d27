/*
 * Turns a drive-letter or mapped path into its UNC form through WNetGetUniversalName, but hands
 * the UNC name back only when the current Windows user's ACL check grants Read on it; otherwise
 * the caller gets its own path back. One unmanaged buffer is allocated in the constructor and
 * freed by Dispose or the finalizer, and it is reused for every lookup. A single lock serialises
 * the lookup, the identity refresh and the release of that buffer. Call Dispose last, since
 * afterwards the buffer pointer is zero.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using BasicTools.Logging;
using QUARORIO.Win32;
using QUARORIO.Win32.Wrappers;
using System.Runtime.InteropServices;

namespace QUARORIO.Tools.Network
{
    public class FolderShareUtility : IDisposable
    {
        #region Public Functions
        public FolderShareUtility()
        {
            // Captures the current identity before the buffer exists; the field initializers have
            // already run, so _bufferSize is 1000 bytes when it is handed to AllocHGlobal.
            this.RefreshNetMap();
            this._buffer = Marshal.AllocHGlobal((int)_bufferSize);
        }

        /// <summary>
        /// Replaces the cached identity and group membership under the lock, so later access checks
        /// use the process's current Windows identity rather than the one seen at construction.
        /// </summary>
        public void RefreshNetMap()
        {
            lock (_lock)
            {
                _me = new CurrentUserSecurity();
            }
        }
        
        public string GetURLFromPath(string path)
        {
            // A path already in UNC form is returned as is, with no API call and no access check.
            if (path.StartsWith(@"\\"))
                return path;


            lock (_lock)
            {
                // The API may change the size it is given, so each call gets a fresh copy of
                // _bufferSize. A result of 0 means success.
                uint size = _bufferSize;
                var res = Win32APINetworking.WNetGetUniversalName(path, InfoLevel.UNIVERSAL_NAME_INFO_LEVEL, _buffer, ref size);
                if (0 == res)
                {
                    // Copies the result into the single reused _nameInfo instance, which is one
                    // reason this work stays inside the lock.
                    Marshal.PtrToStructure(_buffer, _nameInfo);
                    // A UNC name the user cannot read, according to the ACL rules below, is not
                    // handed out; the original path is returned instead.
                    if (!_me.HasAccessToFile(_nameInfo.lpUniversalName, FileSystemRights.Read))
                        return path;

                    return _nameInfo.lpUniversalName;
                }

                return path;
            }

        }
        #endregion

        #region Private Members
        private CurrentUserSecurity _me;
        QUARORIO.Win32.UNIVERSAL_NAME_INFO _nameInfo = new QUARORIO.Win32.UNIVERSAL_NAME_INFO();

        uint _bufferSize = 1000;
        IntPtr _buffer = IntPtr.Zero;
        private readonly object _lock = new object();
        #endregion


        #region Nested Types
        /// <summary>
        /// Snapshot of the process identity and its group memberships, used to match ACL entries by
        /// SID.
        /// </summary>
        private class CurrentUserSecurity
        {
            private WindowsIdentity _currentUser;
            private WindowsPrincipal _currentPrincipal;

            public CurrentUserSecurity()
            {
                _currentUser = WindowsIdentity.GetCurrent();
                _currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            }

            /// <summary>
            /// Method to check if the current user has access to the specified directory path name 
            /// for the specified access rights.
            /// </summary>
            public bool HasAccessToDirectory(string directoryName, FileSystemRights right)
            {
                try
                {
                    //Getting collection AccessRule(s) object for the specified directory name,
                    DirectorySecurity directorySecurity = global::System.IO.Directory.GetAccessControl(directoryName);
                    if (directorySecurity == null)
                    {
                        return false;
                    }

                    // Rules are requested as SecurityIdentifier so that HasFileOrDirectoryAccess
                    // can cast each identity to a SID; both explicit and inherited rules are
                    // included.
                    AuthorizationRuleCollection rules = directorySecurity.GetAccessRules(true, true,
                                                                typeof(System.Security.Principal.SecurityIdentifier));

                    return (HasFileOrDirectoryAccess(right, rules));
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing directory or no right to read its ACL, is
                    // logged and reported as no access.
                    Logging.LogException(ex);
                    return false;
                }
            }

            public bool HasAccessToFile(string fileName, FileSystemRights right)
            {
                try
                {
                    //Getting collection AccessRule(s) object for the specified file name,
                    FileSecurity fileSecurity = global::System.IO.File.GetAccessControl(fileName);
                    if (fileSecurity == null)
                    {
                        return false;
                    }

                    AuthorizationRuleCollection rules = fileSecurity.GetAccessRules(true, true,
                                                                typeof(System.Security.Principal.SecurityIdentifier));

                    return (HasFileOrDirectoryAccess(right, rules));
                }
                catch (Exception ex)
                {
                    // Same as for directories: any exception, for example a missing file, is
                    // logged and counts as no access.
                    Logging.LogException(ex);
                    return false;
                }
            }

            /// <summary>
            /// Precedence is: an explicit deny returns false at once, then an explicit allow wins,
            /// and otherwise an inherited allow counts only when no inherited deny also matches.
            /// </summary>
            private bool HasFileOrDirectoryAccess(FileSystemRights right, AuthorizationRuleCollection acl)
            {
                if (acl == null)
                {
                    return false;
                }

                //Going through each AccessRule(s) name acl(s) by going through each group that are part of the specified
                //directory name, to find out if the current user has the access rights required for the specified directory name,
                bool allow = false;
                bool inheritedAllow = false;
                bool inheritedDeny = false;

                foreach (FileSystemAccessRule rule in acl)
                {
                    // A rule applies when it names the user's own SID or a group SID the principal
                    // belongs to.
                    if (_currentUser.User.Equals(rule.IdentityReference) || _currentPrincipal.IsInRole((SecurityIdentifier)rule.IdentityReference))
                    {
                        if (rule.AccessControlType.Equals(AccessControlType.Deny))
                        {
                            // A rule counts only if it covers every bit of the requested right;
                            // for example, a deny of Write does not block a request for Read.
                            if ((rule.FileSystemRights & right) == right)
                            {
                                if (rule.IsInherited)
                                {
                                    inheritedDeny = true;
                                }
                                else
                                { // Non inherited "deny" takes overall precedence.
                                    return false;
                                }
                            }
                        }
                        else if (rule.AccessControlType.Equals(AccessControlType.Allow) && ((rule.FileSystemRights & right) == right))
                        {
                            if (rule.IsInherited)
                            {
                                inheritedAllow = true;
                            }
                            else
                            {
                                allow = true;
                            }
                        }
                    }
                }

                if (allow)
                { // Non inherited "allow" takes precedence over inherited rules.
                    return true;
                }

                // Example: an inherited Allow Read plus an inherited Deny Read gives false, an
                // inherited Allow Read alone gives true, and no matching rule gives false.
                return inheritedAllow && !inheritedDeny;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            lock (_lock)
            {
                // Taken under the lock so the buffer cannot be freed while GetURLFromPath is using
                // it; suppressing finalization means the finalizer will not run afterwards.
                CleanUp();
                GC.SuppressFinalize(this);
            }
            
        }
        #endregion

        private void CleanUp()
        {
            // The zero check turns a repeated Dispose into a no-op.
            if (IntPtr.Zero != _buffer)
            {
                Marshal.FreeHGlobal(_buffer);
                _buffer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and frees the buffer without taking the lock.
        /// </summary>
        ~FolderShareUtility()
        {
            CleanUp();
        }
    }
}
