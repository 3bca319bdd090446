/*
 * Holds the discovery window's title; it raises no change notifications.
 */
using System;

namespace DpackCollector.Models.ViewModels.Windows
{
    public class DiscoveryWindowViewModel
    {
        public String WindowTitle { get; set; }
    }
}
