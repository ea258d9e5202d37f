/*
 * Holds a title, icon source and page type for one menu entry.
 */
using System;

namespace MyZenbevan.CustomClasses
{
    public class MasterPageItem
    {
        public string Title { get; set; }

        public string IconSource { get; set; }

        public Type TargetType { get; set; }
    }
}
