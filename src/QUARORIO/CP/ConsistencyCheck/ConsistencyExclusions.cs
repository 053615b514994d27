/*
 * Static holder for one fixed array of 24 GUIDs. The array is built once, when the class is first
 * used. The class only exposes the array and has no lookup or other logic of its own.
 */
using System;

namespace QUARORIO.CP.ConsistencyCheck
{
    public static class ConsistencyExclusions
    {
        /// <summary>
        /// The Guid constructor parses each entry from its string during static initialization. Hex
        /// digits may be upper or lower case, and IDs compare by value. To add an ID, add another
        /// new Guid(...) entry with a well-formed 32-hex-digit string. A malformed string makes the
        /// constructor throw a FormatException, which surfaces as a TypeInitializationException on
        /// the first access to the class. Every reader sees the same single array instance.
        /// </summary>
        public static Guid[] CalisetDetailsWithoutGamutFiles = { new Guid("070B36ED-8210-4560-AB2E-816908A472D0"),
                                                                        new Guid("5C13C42F-9FF7-4FE8-963A-D42485B628E5"),
                                                                        new Guid("FC1321BF-2C6F-4B06-9846-E15A63E1ECB8"),
                                                                        new Guid("E478A504-F17F-4154-BC98-B5E55DD25203"),
                                                                        new Guid("BDEE5CCB-00DE-4C44-97A0-C0D3B6739812"),
                                                                        new Guid("CCB88648-6992-48E2-B32D-0083095BCE39"),
                                                                        new Guid("83413340-129D-448E-9526-C860C8756DD6"),
                                                                        new Guid("E9877B20-1954-4221-AA43-063319D27151"),
                                                                        new Guid("CA3FE86D-FF6C-4EBF-B256-81193271B8D6"),
                                                                        new Guid("1AC9566C-9FFB-45CC-824B-FF56DA7D3172"),
                                                                        new Guid("DB696084-191B-4997-BCE3-D6D0AD65AD31"),
                                                                        new Guid("58795C2E-500E-45D2-AE21-06B56BFD6695"),
                                                                        new Guid("17010B01-3A2D-4883-93E9-F5DE83D04057"),
                                                                        new Guid("C0EB0EF9-9541-428B-8C8A-483A4737FCBA"),
                                                                        new Guid("2E1F19C7-4456-4319-BD69-B4CFB010F12D"),
                                                                        new Guid("8CE1611F-9DC1-42B8-A102-D6F59D2F3B1B"),
                                                                        new Guid("849873D3-36F1-4B0A-B64B-9A8217727814"),
                                                                        new Guid("1F19725B-96E6-4F7C-A61B-11BBF58186C4"),
                                                                        new Guid("CB5DF86C-13EC-461A-B269-451D681CA7D6"),
                                                                        new Guid("D941770E-5EA9-4C6D-9BCC-353698F1CA3B"),
                                                                        new Guid("1CF65206-CCE0-4BBF-9BED-8C38BFA37951"),
                                                                        new Guid("DA6CC260-87C2-4DB7-AD71-75B6F1E9C7C6"),
                                                                        new Guid("36ED1185-D0D9-42FC-BFD1-2D5EC7904630"),
                                                                        new Guid("8EFD1F14-0C29-44E6-B3AC-0E0B00A2B8AD")};
    }
}
