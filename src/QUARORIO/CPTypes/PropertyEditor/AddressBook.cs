/*
 * Keeps e-mail contacts in an XML file named EmailContacts.xml inside a given folder, with an
 * in-memory Contact list filled from that file when the object is built. The path constructor
 * creates the file with an empty Contacts root if it does not exist, loads it, and reads every
 * Contact element into the list. AddNewContact, RemoveContact and EditContact change the loaded
 * XML document and save it straight back to disk. Remove and Edit find entries by exact name and
 * act on the first match only.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System;
using BasicTools;
using System.IO;

namespace QUARORIO.CPTypes.PropertyEditor
{
    public class AddressBook
    {
        /// <summary>
        /// This list is filled once by the path constructor. Afterwards, only RemoveContact and
        /// EditContact change it.
        /// </summary>
        private List<Contact> _contacts;
        private string _emailContactsXmlPath;
        private XmlDocument _addressBook;

        public string EmailContactsXmlPath
        {
            get { return _emailContactsXmlPath; }
            set { _emailContactsXmlPath = value; }           
        }

        public List<Contact> Contacts
        {
            get { return _contacts; }
        }

        /// <summary>
        /// Only the path constructor sets up the list, document and file path that the other
        /// methods use.
        /// </summary>
        public AddressBook()
        { }

        public AddressBook(string emailContactsXmlPath)
        {
            _contacts = new List<Contact>();

            _addressBook = new XmlDocument();

            // The argument is a folder; the file name inside it is always EmailContacts.xml.
            _emailContactsXmlPath = Path.Combine(emailContactsXmlPath,"EmailContacts.xml");

            if (!File.Exists(_emailContactsXmlPath))
            {
                // Close ends the still-open Contacts element, so the new file holds only the
                // declaration and an empty Contacts root, which Load then reads.
                XmlTextWriter xmlWriter = new XmlTextWriter(_emailContactsXmlPath, Encoding.UTF8);
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xmlWriter.WriteStartElement("Contacts");
                xmlWriter.Close();

                _addressBook.Load(_emailContactsXmlPath);
            }
            else
            {
                _addressBook.Load(_emailContactsXmlPath);
            }

            ReadContactsFromXml();
        }
        
        /// <summary>
        /// Read contacts from XML file
        /// </summary>
        private void ReadContactsFromXml()
        {
            // The XPath is relative to the document, so only Contact elements under a root named
            // Contacts are read.
            XmlNodeList nodeList = _addressBook.SelectNodes("Contacts/Contact");

            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode contactName = nodeList[i].SelectSingleNode("Name");
                XmlNode to = nodeList[i].SelectSingleNode("To");
                XmlNode cc = nodeList[i].SelectSingleNode("Cc");
                XmlNode bcc = nodeList[i].SelectSingleNode("Bcc");

                // A missing Name, To, Cc or Bcc child leaves that field at the empty-string
                // default of Contact.
                Contact contact = new Contact();

                if (contactName != null)
                {
                    contact.Name = contactName.InnerText;
                }
                if (to != null)
                {
                    contact.To = to.InnerText;
                }
                if (cc != null)
                {
                    contact.Cc = cc.InnerText;
                }
                if (bcc != null)
                {
                    contact.Bcc = bcc.InnerText;
                }

                _contacts.Add(contact);
            }
        }

        /// <summary>
        /// Add a new contact in AddressBook
        /// </summary>
        public void AddNewContact(Contact contact)
        {
            XmlNode contactNode = _addressBook.CreateElement("Contact");
            XmlNode name = _addressBook.CreateElement("Name");
            name.InnerText = contact.Name;
            XmlNode to = _addressBook.CreateElement("To");
            to.InnerText = contact.To;
            XmlNode cc = _addressBook.CreateElement("Cc");
            cc.InnerText = contact.Cc;
            XmlNode bcc = _addressBook.CreateElement("Bcc");
            bcc.InnerText = contact.Bcc;

            contactNode.AppendChild(name);
            contactNode.AppendChild(to);
            contactNode.AppendChild(cc);
            contactNode.AppendChild(bcc);

            // The file is saved immediately, but _contacts is not changed here. The new entry
            // shows up in Contacts only when another AddressBook reads the file.
            _addressBook.DocumentElement.AppendChild(contactNode);
            _addressBook.Save(_emailContactsXmlPath);
        }

        /// <summary>
        /// Remove a contact in AddressBook
        /// </summary>
        public void RemoveContact(string contactName)
        {
            // Names are compared exactly and case-sensitively. Each Contact node is expected to
            // have a Name child. With duplicate names, only the first node is removed. When no
            // node matches, the file is not saved.
            XmlNodeList nodeList = _addressBook.SelectNodes("Contacts/Contact");

            for (int i = 0; i < nodeList.Count; i++)
            {
                if (String.Equals(nodeList[i].SelectSingleNode("Name").InnerText, contactName))
                {
                    _addressBook.DocumentElement.RemoveChild(nodeList[i]);
                    _addressBook.Save(_emailContactsXmlPath);
                    break;
                }
            }

            // The list is searched separately from the XML, and again only its first entry with
            // that name is removed.
            for (int i = 0; i < _contacts.Count; i++)
            {
                if (String.Equals(_contacts[i].Name, contactName))
                {
                    _contacts.Remove(_contacts[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Edit an existing contact in AddressBook
        /// </summary>
        public void EditContact(Contact contact, string oldName)
        {
            // contact within list
            for (int i = 0; i < _contacts.Count; i++)
            {
                // The first list entry named oldName is updated in place, so any code holding that
                // Contact object sees the new values.
                if (String.Equals(_contacts[i].Name, oldName))
                {
                    _contacts[i].Name = contact.Name;
                    _contacts[i].To = contact.To;
                    _contacts[i].Cc = contact.Cc;
                    _contacts[i].Bcc = contact.Bcc;
                    break;
                }
            }

            // contact within xml document
            XmlNodeList nodeList = _addressBook.SelectNodes("Contacts/Contact");

            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode name = nodeList[i].SelectSingleNode("Name");

                // Only the first matching node is rewritten and saved, and nothing is written if
                // no node has oldName. The To, Cc and Bcc children are expected to exist, as
                // AddNewContact always creates them.
                if (String.Equals(name.InnerText, oldName))
                {
                    XmlNode to = nodeList[i].SelectSingleNode("To");
                    XmlNode cc = nodeList[i].SelectSingleNode("Cc");
                    XmlNode bcc = nodeList[i].SelectSingleNode("Bcc");

                    name.InnerText = contact.Name;
                    to.InnerText = contact.To;
                    cc.InnerText = contact.Cc;
                    bcc.InnerText = contact.Bcc;

                    _addressBook.Save(_emailContactsXmlPath);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Holds one address book entry. Its fields start as empty strings, but the four-argument
    /// constructor stores whatever it is given, null included.
    /// </summary>
    public class Contact
    {
        private string _name = string.Empty;
        private string _to = string.Empty;
        private string _cc = string.Empty;
        private string _bcc = string.Empty;

        public string Name
        { 
            get
            {
                return _name;
            } 
            set
            {
                _name = value;
            }
        }
        public string To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }
        public string Cc
        {
            get
            {
                return _cc;
            }
            set
            {
                _cc = value;
            }
        }
        public string Bcc
        {
            get
            {
                return _bcc;
            }
            set
            {
                _bcc = value;
            }
        }

        public Contact()
        { }
        public Contact(string name, string to, string cc, string bcc)
        {
            _name = name;
            _to = to;
            _cc = cc;
            _bcc = bcc;
        }

    }
}
