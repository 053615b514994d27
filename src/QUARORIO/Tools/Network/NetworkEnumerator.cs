/*
 * Browses the Windows network through the WNet enumeration API and returns NETRESOURCE entries in
 * ArrayLists supplied by the caller. Every query goes through GetNetwork. It first walks down the
 * hierarchy one level per filter string, reopening the enumeration on the container whose remote
 * name ends with that filter. It then collects the children at the level it reached whose display
 * type matches one of two kinds. GetNetworkFolderPath chains these queries (domain list, then
 * networks, then servers) to find where a UNC server sits. ConnectionDialog is separate and opens
 * an interactive connection to a share.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using QUARORIO.Win32;
using QUARORIO.Win32.Wrappers;
using BasicTools.Logging;

namespace QUARORIO.Tools.Network
{
    /// <summary>
    /// This class provides utility functions to get available network recourses
    /// </summary>
    public class NetworkEnumerator
    {
    /*
     * Public Functions
     */
        public NetworkEnumerator()
        {
        }


        /// <summary>
        /// Opens a window from where providing a username and a password the connection can be established
        /// </summary>
        /// <param name="hwndOwner">the owner of that window</param>
        /// <param name="networkPath">complete network Path including server share and path. In case the Path already
        /// addresses a share without addressing a particular path a point (".") has to be appended to the path.</param>
        /// <param name="errorMsg">an error description if the operation was not a complete success else ""</param>
        /// <returns>A flag which indicates if the action was successfull</returns>
        public static bool ConnectionDialog(IntPtr hwndOwner, string networkPath, ref string errorMsg)
        {
            // RESOURCETYPE_ANY with only the remote name set lets the call connect to whatever
            // kind of resource the path names; no local name is set, so no drive letter is
            // requested.
            NETRESOURCE netResource = new NETRESOURCE();
            netResource.dwType = ResourceType.RESOURCETYPE_ANY;
            netResource.lpRemoteName = networkPath;

            ErrorCodes _retVal = Win32APINetworking.WNetAddConnection3(
                hwndOwner, //application owner window instance
                netResource, //network resource described above
                null, //no username, will use current username if necessary
                null, //no password, see above
                ConnectionType.CONNECT_INTERACTIVE);//display dialog to get current password if necessary

            // Only NO_ERROR reports success. errorMsg is written only for access-denied and
            // extended errors; every other code returns false and leaves errorMsg unchanged.
            if ((int)ErrorCodes.NO_ERROR != (int)_retVal)
            {
                if ((int)ErrorCodes.ACCESS_DENIED == (int)_retVal)
                {
                    errorMsg = global::BasicTools.Properties.Resources.AccessDenied;
                    return false;  //Access denied errors are caught at the file operation that are carried out
                }
                else if ((int)ErrorCodes.ERROR_EXTENDED_ERROR == (int)_retVal)
                {
                    // For ERROR_EXTENDED_ERROR the detail is held by the network provider and is
                    // fetched separately: errorMsg receives the description, errString the
                    // provider name, and 1024 is passed as each buffer's size.
                    uint extendedErrorCode = 0;
                    uint nameBufSize = 1024;
                    string errString = "";
                    uint providerNameBufSize = 1024;

					Win32APINetworking.WNetGetLastError(ref extendedErrorCode, ref errorMsg, nameBufSize,
                                         ref errString, providerNameBufSize);
                    return false;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }


        public static string GetWholeNetworkName()
        {
            // filters2 is the output list here; the empty filter list makes GetNetwork skip its
            // descent and list the context level directly.
            ArrayList netWholeNetwork = new ArrayList();
            ArrayList filters2 = new ArrayList();
            GetNetwork(ref netWholeNetwork, ResourceScope.RESOURCE_CONTEXT, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_ROOT, ResourceDisplayType.RESOURCEDISPLAYTYPE_ROOT, ref filters2);

            string returnMe = "";

            // The root entry's comment, not its remote name, is used as the network's name; when
            // no root entry comes back the result is an empty string.
            if (filters2.Count > 0)
                returnMe = ((NETRESOURCE)filters2[0]).lpComment;


            return returnMe;
        }

        /// <summary>
        /// This function returns the Server-type (.lpRemoteName = 0) and Network-type (network-server) 
        /// network resources except for the root node (entire network). To get the entire network and its name use 
        /// the function GetWholeNetworkName.
        /// </summary>
        public static void GetNetworkNeighborhood(ref ArrayList netResources)
        {
            // Both passes append to the same list: first context-scope entries of root display
            // type, then connected entries that are shares or roots. filters stays empty, so
            // neither pass descends.
            ArrayList filters = new ArrayList();
            GetNetwork(ref filters, ResourceScope.RESOURCE_CONTEXT, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_ROOT, ResourceDisplayType.RESOURCEDISPLAYTYPE_ROOT, ref netResources);
            GetNetwork(ref filters, ResourceScope.RESOURCE_CONNECTED, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_SHARE, ResourceDisplayType.RESOURCEDISPLAYTYPE_ROOT, ref netResources);
        }

        public static void GetWholeNetwork(ref ArrayList netResources)
        {
            ArrayList filters = new ArrayList();
            // One global enumeration from the top, keeping only network-type entries; these are
            // the starting points GetNetworkFolderPath walks.
            GetNetwork(ref filters, ResourceScope.RESOURCE_GLOBALNET, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_NETWORK, ResourceDisplayType.RESOURCEDISPLAYTYPE_NETWORK, ref netResources);
        }

        public static void GetNetworkDomain(ref ArrayList filters, ref ArrayList netResources)
        {
            // Descends along the given filters, then keeps the domain and server entries found at
            // the level reached.
            GetNetwork(ref filters, ResourceScope.RESOURCE_GLOBALNET, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_DOMAIN, ResourceDisplayType.RESOURCEDISPLAYTYPE_SERVER, ref netResources);
        }
        
        public static void GetNetworkServer(ref ArrayList filters, ref ArrayList netResources)
        {
            // Same descent as GetNetworkDomain, but keeps domain and share entries.
            GetNetwork(ref filters, ResourceScope.RESOURCE_GLOBALNET, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_DOMAIN, ResourceDisplayType.RESOURCEDISPLAYTYPE_SHARE, ref netResources);
        }


        /// <summary>
        /// This function does the grunt work of enumerating through Windows Networks.
        /// </summary>
        private static void GetNetwork(ref ArrayList strFilters, ResourceScope scope, ResourceType type, ResourceUsage usage, ResourceDisplayType displayType1, ResourceDisplayType displayType2, ref ArrayList netResource)
        {
            //Define variables.
            uint lpBufferSize = 16384;
            // A 16384-byte buffer holds one NETRESOURCE plus its strings; lpcCount of 1 asks
            // WNetEnumResource for a single entry per call, and each result is read from the start
            // of the buffer.
            IntPtr lpBuffer = Marshal.AllocHGlobal((int)lpBufferSize);
            IntPtr hEnum = IntPtr.Zero;
            ErrorCodes result;
            uint lpcCount = 1;

            NETRESOURCE set = new NETRESOURCE();
            // An empty NETRESOURCE opens the enumeration at the top of the chosen scope. Every
            // early return below frees lpBuffer, and closes the handle when one is open.
            result = Win32APINetworking.WNetOpenEnum(scope, type, usage, set, out hEnum);
            if (result != ErrorCodes.NO_ERROR)
            {
                Marshal.FreeHGlobal(lpBuffer);
                return;
            }

            //Get all available WNet resources
            //For each found resource.
            int intInc = 0;
            // Example: with filters ["D", "N"], the first entry whose name ends with "D" becomes
            // the new container, then the first child ending with "N" becomes the next one, and
            // the collection loop lists that container's children.
            while (intInc < strFilters.Count)
            {
                result = Win32APINetworking.WNetEnumResource(hEnum, ref lpcCount, lpBuffer, ref lpBufferSize);
                if (result == ErrorCodes.NO_ERROR)
                {
                    set = (NETRESOURCE)Marshal.PtrToStructure(lpBuffer, set.GetType());
                    // A filter matches when the entry's remote name ends with it, ignoring case;
                    // the enumeration is then reopened with that entry as the container, so the
                    // next filter is tried one level deeper.
                    if (set.lpRemoteName.ToUpper().EndsWith(((string)strFilters[intInc]).ToUpper()))
                    {
                        Win32APINetworking.WNetCloseEnum(hEnum);
                        result = Win32APINetworking.WNetOpenEnum(scope, type, usage, set, out hEnum);
                        if (result != ErrorCodes.NO_ERROR)
                        {
                            Marshal.FreeHGlobal(lpBuffer);
                            return;
                        }

                        intInc++;
                        continue;
                    }
                }
                else if (result != ErrorCodes.ERROR_NO_MORE_ITEMS)
                {
                    // Any error other than end-of-list abandons the call with nothing added.
                    Win32APINetworking.WNetCloseEnum(hEnum);
                    Marshal.FreeHGlobal(lpBuffer);
                    return;
                }

                // A non-matching entry keeps the scan on the same level for the same filter; only
                // running out of entries moves on to the next filter, without descending.
                if (result != ErrorCodes.ERROR_NO_MORE_ITEMS)
                    continue;

                intInc++;
            }

            // Collects every remaining entry at the level reached whose display type equals
            // displayType1 or displayType2; passing the same value twice keeps a single kind.
            do
            {
                result = Win32APINetworking.WNetEnumResource(hEnum, ref lpcCount, lpBuffer, ref lpBufferSize);
                if (result == ErrorCodes.NO_ERROR)
                {
                    set = new NETRESOURCE();
                    set = (NETRESOURCE)Marshal.PtrToStructure(lpBuffer, set.GetType());
                    if (set.dwDisplayType == displayType1 || set.dwDisplayType == displayType2)
                        netResource.Add(set);
                }
                else if (result != ErrorCodes.ERROR_NO_MORE_ITEMS)
                    break;


                if (result == ErrorCodes.ERROR_NO_MORE_ITEMS)
                    break;

                continue;
            }
            while (true);
            // Reached on end-of-list or any other error; the handle is closed and the entries
            // gathered so far stay in netResource.
            Win32APINetworking.WNetCloseEnum(hEnum);
            

            // Free allocated memory.
            Marshal.FreeHGlobal(lpBuffer);
        }
        public static string GetNetworkFolderPath(string inPath)
        {
            string returnMe = "";
            // inPath must be a UNC path; the search for a backslash starts at index 2 to skip the
            // leading pair, so "\\SRV\share\dir" gives "\\SRV". Without a backslash after the
            // server name, IndexOf returns -1 and Substring throws.
            string strServer = inPath.Substring(0, inPath.IndexOf("\\", 2));
            string strDomain = "";
            string strNetwork = "";
            bool found = false;

            ArrayList listOfAvailableDomains = new ArrayList();
            GetWholeNetwork(ref listOfAvailableDomains);
            for (int i = 0; i < listOfAvailableDomains.Count; i++)
            {
                // Each domain's remote name becomes the single filter, so GetNetworkDomain lists
                // what sits inside that domain.
                strDomain = ((NETRESOURCE)listOfAvailableDomains[i]).lpRemoteName;
                ArrayList filters2 = new ArrayList();
                filters2.Add(strDomain);
                ArrayList networkResources = new ArrayList();
                GetNetworkDomain(ref filters2, ref networkResources);
                for (int j = 0; j < networkResources.Count; j++)
                {
                    strNetwork = ((NETRESOURCE)networkResources[j]).lpRemoteName;
                    ArrayList filters3 = new ArrayList();
                    filters3.Add(strDomain);
                    filters3.Add(strNetwork);
                    ArrayList networkResources2 = new ArrayList();
                    // With domain and network as filters, the search descends two levels, and the
                    // entries there are compared with the server name, ignoring case.
                    GetNetworkDomain(ref filters3, ref networkResources2);
                    for (int k = 0; k < networkResources2.Count; k++)
                    {
                        string remoteName = ((NETRESOURCE)networkResources2[k]).lpRemoteName;
                        if (remoteName.ToUpper() == strServer.ToUpper())
                        {
                            found = true;
                            break;
                        }
                    }
                    // The found flag breaks out of all three loops, leaving strDomain and
                    // strNetwork at the entries that led to the server.
                    if (found)
                    {
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }

            // Example: a whole-network name N, domain D, network S and inPath "\\SRV\share" give
            // "N\D\S\SRV\share", because Trim strips the leading backslashes; when no server
            // matches, the result is an empty string.
            if (found)
                returnMe = returnMe + GetWholeNetworkName() + "\\" + strDomain + "\\" + strNetwork + "\\" + inPath.Trim(new char[] { '\\' });
            //
            return returnMe;
        }
    }
}
