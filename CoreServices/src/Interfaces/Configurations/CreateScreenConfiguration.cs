/*
 * Holds the ButtonVisibility strings; the list stays null unless set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CoreServices.Interfaces.Configurations
{
    public class CreateScreenConfiguration
    {
        public List<string> ButtonVisibility { get; set; }
    }
}
