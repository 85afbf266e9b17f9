/*
 * Defines the XML serializer shapes of the registered users' list. Each User holds its Documents
 * element, and each Document holds a type attribute and its repeated Alias elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EFatura.Utility.LogoServiceObjects
{
    /// <summary>
    /// The registered users' list (PKLIST) that getUserListNew sends zipped.
    /// </summary>
    [XmlRoot("UserList")]
    public class UserList
    {
        /// <summary>
        /// XmlElement on the array makes each User a direct child of UserList, with no wrapping
        /// element around the list.
        /// </summary>
        [XmlElement("User")]
        public UserListUser[] Users { get; set; }
    }

    public class UserListUser
    {
        public string Identifier { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// FirstCreationTime is parsed as a DateTime during deserialization, so malformed text
        /// fails the whole read.
        /// </summary>
        public DateTime FirstCreationTime { get; set; }

        public UserDocuments Documents { get; set; }
    }

    public class UserDocuments
    {
        [XmlElement("Document")]
        public List<UserDocument> DocumentList { get; set; }
    }

    public class UserDocument
    {
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlElement("Alias")]
        public List<UserAlias> Aliases { get; set; }
    }

    public class UserAlias
    {
        public string Name { get; set; }

        /// <summary>
        /// DeletionTime stays a string, so it is never parsed as a date.
        /// </summary>
        public string DeletionTime { get; set; }
    }
}
