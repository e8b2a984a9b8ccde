/*
 * Describes one main page menu entry with an id, a title and a target Type that only the
 * constructor sets.
 */
using System;

namespace Models.Models
{
    public class MainPageMenuItem
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public Type TargetType { get; set; }

        public MainPageMenuItem(Type type)
        {
            TargetType = type;
        }
    }
}
