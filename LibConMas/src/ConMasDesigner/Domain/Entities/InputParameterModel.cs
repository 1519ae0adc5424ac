/*
 * Holds the display options common to every input field. Only FontSetting is created up front, so
 * BackgroundColor and MainContext stay null until they are assigned.
 */
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;

namespace ConMasDesigner.Domain.Entities
{
    public class InputParameterModel
    {
        public InputParameterModel()
        {
            FontSetting = new FontSetting();
        }

        public NeedForInput NeedForInput { get; set; }
        public string DisplayString { get; set; }

        public ColorDefinition BackgroundColor { get; set; }
        public TextDisplayPattern TextMode { get; set; }

        public int Lines { get; set; }

        public FontSetting FontSetting { get; set; }

        public MainContextReference MainContext { get; set; }
    }
}
