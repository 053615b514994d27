/*
 * Test helpers for the update code: one filters a patch collection's sequence by type, and another
 * writes a fixed routing ruleset as XML for tests to load. The ruleset has three rules: an
 * older-version Canon path remap, a calibration copy rule and a plain delivery rule for newer
 * versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CPTools.Updates
{
  public static class UnitTestTools
  {
    /// <summary>
    /// Returns the patch sequence from the collection.
    /// </summary>
    public static QUARORIO.CPTypes.FileLoadService.Patch[] GetPatchSequence(IPatchCollection collection)
    {
      // Shortcut for the generic filter with the concrete Patch class.
      return GetCastedPatchSequence<QUARORIO.CPTypes.FileLoadService.Patch>(collection);
    }

    /// <summary>
    /// Returns the items from a colletion that implement the specified type constraint.
    /// </summary>
    /// <typeparam name="T">Must be a class implementing QUARORIO.CPTypes.FileLoadService.IPatch</typeparam>
    public static T[] GetCastedPatchSequence<T>(IPatchCollection collection) where T : QUARORIO.CPTypes.FileLoadService.IPatch
    {
      List<T> castedItems = new List<T>();
      foreach (QUARORIO.CPTypes.FileLoadService.IPatch item in collection.PatchSequence)
      {
        // Items that are not T are skipped rather than causing an error, so an empty array is
        // returned when none match or the sequence is empty. Order follows PatchSequence.
        if (item is T) { castedItems.Add((T)item); }
      }

      return castedItems.ToArray();
    }

    /// <summary>
    /// Creates a dummy routing repository for unit testing.
    /// </summary>
    public static void CreateDummyRepository(string fileName)
    {
      RepositoryFilter[] repoFilter =
               new RepositoryFilter[]
             {
                new RepositoryFilter { VersionMax = new Version("6.0.0.0"), Product = "ColorProof", PathPattern = "*\\Canon\\*"}
            };

      // Files matching these delivered by rule two are sent as requested and also as a copy whose
      // extension is replaced: the file-name regex captures everything up to the last dot, so
      // "curve.mx4" becomes "curve.csc".
      RepositoryFilter[] repoFilter_Copies =
          new RepositoryFilter[]
          {
                // For version greater than 5.1.0.0 of ColorProof deliver copies of these calibration files
                new RepositoryFilter { VersionMin = new Version("5.1.0.0"), Product = "ColorProof", PathPattern = "Calibrations\\*", FileNamePattern = "*.mx3" },
                new RepositoryFilter { VersionMin = new Version("5.1.0.0"), Product = "ColorProof", PathPattern = "Calibrations\\*", FileNamePattern = "*.mx4" },
                new RepositoryFilter { VersionMin = new Version("5.1.0.0"), Product = "ColorProof", PathPattern = "Calibrations\\*", FileNamePattern = "*.mxc" }
          };

      RepositoryFilter[] repoFilter_NoCopies =
              new RepositoryFilter[]
              {
                new RepositoryFilter { VersionMin = new Version("5.1.0.0"), Product = "ColorProof"}
              };

      // Create a dummy repo
      RepositoryRuleset r = new RepositoryRuleset
      {
        Rules = new RepositoryRule[]
          { 
              new RepositoryRule 
              {
                  // The remap moves the Canon part to the front: a path "A\Canon\B" matches with
                  // group 1 "A" and group 2 "B", giving "Canon\B\A".
                  Filter = repoFilter ,
                  Action = new RepositoryAction[] {
                            new DeliverFile 
                              { RemapPath = new RemapString { From = "(.*)\\\\Canon\\\\(.*)", To = "Canon\\$2\\$1" }
                            }
                  }
              },

              new RepositoryRule
              {
                   Filter = repoFilter_Copies ,
                   Action = new RepositoryAction[] {
                             new DeliverRequestedFile(),
                             new DeliverFile 
                             { 
                               RemapFileName = new RemapString { From = "(.*\\.)(\\w*)", To = "$1csc" }, 
                               RemapInstallationFileName = new RemapString { From = "(.*\\.)(\\w*)", To = "$1csc" } 
                              }  
                  }
              },

              new RepositoryRule
              {
                    Filter = repoFilter_NoCopies,
                    Action = new RepositoryAction[] 
                    {
                        new DeliverRequestedFile()
                    }
              }
          }
      };

      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      // XmlWriter.Create replaces an existing file with this name, so each call writes a fresh
      // ruleset.
      using (XmlWriter writer = XmlWriter.Create(fileName, settings))
      {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(RepositoryRuleset));
        serializer.Serialize(writer, r);
      }
    }

  }
}
