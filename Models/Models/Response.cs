/*
 * Mutable data classes with parameterless constructors and public setters, so a serializer can
 * fill them. A transaction nests its event, buyer, timestamps and a list of history entries, and
 * UserResponse stands apart. Most property names are lower camel case or snake case, unlike
 * UserResponse and the EventObject property.
 */
using System.Collections.Generic;

namespace Models.Models
{
    /// <summary>
    /// Id, quantity and date are all kept as raw strings and are never parsed here.
    /// </summary>
    public class HistoryItem
    {
        public string Id { get; set; }

        public string Quantity { get; set; }

        public string Date { get; set; }

        public HistoryItem()
        {
        }
    }

    /// <summary>
    /// EventTime, CreatedAt2 and UpdatedAt have identical shapes: a date string, an integer
    /// timezone type and a timezone name.
    /// </summary>
    public class EventTime
    {
        public string date { get; set; }

        public int timezone_type { get; set; }

        public string timezone { get; set; }

        public EventTime()
        {
        }
    }

    public class CreatedAt2
    {
        public string date { get; set; }

        public int timezone_type { get; set; }

        public string timezone { get; set; }

        public CreatedAt2()
        {
        }
    }

    public class UpdatedAt
    {
        public string date { get; set; }

        public int timezone_type { get; set; }

        public string timezone { get; set; }

        public UpdatedAt()
        {
        }
    }

    /// <summary>
    /// Has no properties, so any content mapped onto it is discarded.
    /// </summary>
    public class TicketOption
    {
        public TicketOption()
        {
        }
    }

    public class User
    {
        public string fullName { get; set; }

        public User()
        {
        }
    }

    public class EventObject
    {
        public int id { get; set; }

        public string name { get; set; }

        public string shortName { get; set; }

        public string slug { get; set; }

        public string ticketCurrency { get; set; }

        /// <summary>
        /// Properties typed object accept any value shape, including null, without committing to a
        /// type.
        /// </summary>
        public object buyButtonText { get; set; }

        public string shortDescription { get; set; }

        public string description { get; set; }

        public EventTime eventTime { get; set; }

        public string eventCountry { get; set; }

        public string venue { get; set; }

        public object venueMapCoordinates { get; set; }

        public object venueMapLink { get; set; }

        public bool isPublic { get; set; }

        public object imageName { get; set; }

        public object mapName { get; set; }

        public object video { get; set; }

        public CreatedAt2 createdAt { get; set; }

        public UpdatedAt updatedAt { get; set; }

        public object fbEvent { get; set; }

        /// <summary>
        /// address_1 is a string while address_2 is object, so the two may hold different value
        /// kinds.
        /// </summary>
        public string address_1 { get; set; }

        public object address_2 { get; set; }

        public string city { get; set; }

        public EventObject()
        {
        }
    }

    /// <summary>
    /// quantity and availableQuantity are integers, while amount and fees stay strings and are not
    /// parsed as numbers.
    /// </summary>
    public class TransactionResponse
    {
        public int id { get; set; }

        public string uniqid { get; set; }

        public CreatedAt2 createdAt { get; set; }

        public string payerIp { get; set; }

        public string payerCountryCode { get; set; }

        public int quantity { get; set; }

        public string amount { get; set; }

        public string fees { get; set; }

        public string currency { get; set; }

        public TicketOption ticketOption { get; set; }

        /// <summary>
        /// Unlike the other properties, this one is named after its class in PascalCase.
        /// </summary>
        public EventObject EventObject { get; set; }

        public User user { get; set; }

        /// <summary>
        /// Stays null unless a value is assigned, because the constructor does not create the list.
        /// </summary>
        public List<HistoryItem> histories { get; set; }

        public int availableQuantity { get; set; }

        public TransactionResponse()
        {
        }
    }

    /// <summary>
    /// Uses PascalCase names, unlike the other classes in this file.
    /// </summary>
    public class UserResponse
    {
        public bool Status { get; set; }

        public string FullName { get; set; }

        public string Account { get; set; }

        public string Token { get; set; }

        public UserResponse()
        {
        }
    }
}
