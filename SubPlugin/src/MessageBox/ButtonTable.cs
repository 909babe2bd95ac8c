/*
 * A CheckBox-derived WPF control that keeps a table Guid in a plain CLR property and a hall name
 * in an attached dependency property, which is read and written through the static accessor pair.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SubPlugin.MessageBox
{
    public class ButtonTable : CheckBox

    {
        public static readonly DependencyProperty HallNameProperty = DependencyProperty.RegisterAttached(
            "HallName",
            typeof(string),
            typeof(ButtonTable),
            new PropertyMetadata(default(string)));

        public Guid Id { get; set; }
        
        public static string GetHallName(ButtonTable elem)
        {
            return (string)elem.GetValue(HallNameProperty);
        }

        public static void SetHallName(ButtonTable elem, string value)
        {
            elem.SetValue(HallNameProperty, value);
        }
    }
}
