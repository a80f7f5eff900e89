// Stand-in for ParadoxNotion.Design (NodeCanvas editor attributes): the attributes the game's tasks carry.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute { }
}
