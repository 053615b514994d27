/*
 * Reports the highest SIMD instruction-set level through an out parameter and picks the detection
 * path by operating system. On Windows NT platforms it asks the kernel about each processor
 * feature. On any other platform it parses the first "flags" line of /proc/cpuinfo. Both paths
 * test from the newest extension down and return the first match, so a CPU with several extensions
 * reports only the highest one.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Interop.HFToolsLib
{
    /// <summary>
    /// Finds the highest SIMD level the CPU supports: on Windows from the processor features the
    /// system reports, elsewhere from the flags in /proc/cpuinfo. A CPU without any of these
    /// x86 extensions reports EXSIMD_LEVEL_NONE.
    /// </summary>
    public class CpuCapabilitiesClass
    {
        private const uint PF_MMX_INSTRUCTIONS_AVAILABLE = 3;
        private const uint PF_XMMI_INSTRUCTIONS_AVAILABLE = 6;
        private const uint PF_XMMI64_INSTRUCTIONS_AVAILABLE = 10;
        private const uint PF_SSE3_INSTRUCTIONS_AVAILABLE = 13;
        private const uint PF_SSSE3_INSTRUCTIONS_AVAILABLE = 36;
        private const uint PF_SSE4_1_INSTRUCTIONS_AVAILABLE = 37;
        private const uint PF_SSE4_2_INSTRUCTIONS_AVAILABLE = 38;

        [DllImport("kernel32.dll")]
        private static extern bool IsProcessorFeaturePresent(uint processorFeature);

        public void GetSimdLevel(out eSimdLevel level)
        {
            // Every platform value other than Win32NT, including the Unix ones, takes the
            // /proc/cpuinfo path.
            level = Environment.OSVersion.Platform == PlatformID.Win32NT ? FromWindows() : FromCpuInfo();
        }

        private static eSimdLevel FromWindows()
        {
            // The order matters: a CPU with SSE4.2 usually reports the older features as well, and
            // only the first test that succeeds decides the result.
            if (IsProcessorFeaturePresent(PF_SSE4_2_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSE42;
            if (IsProcessorFeaturePresent(PF_SSE4_1_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSE41;
            if (IsProcessorFeaturePresent(PF_SSSE3_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSSE3;
            if (IsProcessorFeaturePresent(PF_SSE3_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSE3;
            if (IsProcessorFeaturePresent(PF_XMMI64_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSE2;
            if (IsProcessorFeaturePresent(PF_XMMI_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_SSE;
            if (IsProcessorFeaturePresent(PF_MMX_INSTRUCTIONS_AVAILABLE)) return eSimdLevel.EXSIMD_LEVEL_MMX;
            return eSimdLevel.EXSIMD_LEVEL_NONE;
        }

        private static eSimdLevel FromCpuInfo()
        {
            string flags = string.Empty;
            // If the file is missing or unreadable, flags stays empty, and every test below fails,
            // giving EXSIMD_LEVEL_NONE instead of an exception.
            try
            {
                foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("flags"))
                    {
                        // Pads the list with spaces so that each Contains test matches whole flags
                        // only. For example, "fpu sse2" becomes " fpu sse2 ", which does not
                        // contain " sse ".
                        flags = " " + line.Substring(line.IndexOf(':') + 1).Trim() + " ";
                        break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            if (flags.Contains(" sse4_2 ")) return eSimdLevel.EXSIMD_LEVEL_SSE42;
            if (flags.Contains(" sse4_1 ")) return eSimdLevel.EXSIMD_LEVEL_SSE41;
            if (flags.Contains(" ssse3 ")) return eSimdLevel.EXSIMD_LEVEL_SSSE3;
            // cpuinfo lists SSE3 under the flag name "pni".
            if (flags.Contains(" pni ")) return eSimdLevel.EXSIMD_LEVEL_SSE3;
            if (flags.Contains(" sse2 ")) return eSimdLevel.EXSIMD_LEVEL_SSE2;
            if (flags.Contains(" sse ")) return eSimdLevel.EXSIMD_LEVEL_SSE;
            if (flags.Contains(" mmx ")) return eSimdLevel.EXSIMD_LEVEL_MMX;
            return eSimdLevel.EXSIMD_LEVEL_NONE;
        }
    }
}
