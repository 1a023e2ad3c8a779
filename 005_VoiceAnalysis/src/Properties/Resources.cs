/*
 * Gives the program's images as Bitmap properties, all of which draw on one picture embedded in
 * the assembly.
 */
using System.Drawing;

namespace Voice_Analysis.Properties
{
    /// <summary>
    /// The program's images. The art is not part of the sources: every image is a blank
    /// placeholder (Assets/Blank.png).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Because this property is expression-bodied, each read opens the embedded resource by its
        /// manifest name and decodes a new Bitmap. Nothing is cached, so each caller gets its own
        /// object to dispose. The name must match the manifest name exactly, space included; if it
        /// does not, the stream is null and the Bitmap constructor throws.
        /// </summary>
        internal static Bitmap Blank => new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Voice Analysis.Assets.Blank.png"));

        /// <summary>
        /// Every property from here on forwards to Blank. Reading any of these names builds another
        /// Bitmap of the same picture, so two reads never return the same object.
        /// </summary>
        internal static Bitmap _16x16setting => Blank;
        internal static Bitmap _2downarrow => Blank;
        internal static Bitmap artsaudiomanager => Blank;
        internal static Bitmap artsenvironment => Blank;
        internal static Bitmap artsmidimanager1 => Blank;
        internal static Bitmap blueBack => Blank;
        internal static Bitmap bottom => Blank;
        internal static Bitmap busy_twirl2_1 => Blank;
        internal static Bitmap cd => Blank;
        internal static Bitmap color_line => Blank;
        internal static Bitmap Devices_media_optical_recordable_icon => Blank;
        internal static Bitmap editcopy => Blank;
        internal static Bitmap editcut => Blank;
        internal static Bitmap editdelete => Blank;
        internal static Bitmap editpaste => Blank;
        internal static Bitmap editshred => Blank;
        internal static Bitmap endturn => Blank;
        internal static Bitmap exit => Blank;
        internal static Bitmap filenew => Blank;
        internal static Bitmap fileopen => Blank;
        internal static Bitmap filesave => Blank;
        internal static Bitmap filesaveas => Blank;
        internal static Bitmap help => Blank;
        internal static Bitmap kmixdocked_mute => Blank;
        internal static Bitmap krec_filerec => Blank;
        internal static Bitmap kservices => Blank;
        internal static Bitmap ledblue => Blank;
        internal static Bitmap misc => Blank;
        internal static Bitmap player_play => Blank;
        internal static Bitmap player_stop => Blank;
        internal static Bitmap playsound => Blank;
        internal static Bitmap project_open => Blank;
        internal static Bitmap queue => Blank;
        internal static Bitmap Radjehuty_1095855775 => Blank;
        internal static Bitmap rebuild => Blank;
        internal static Bitmap Repeat => Blank;
        internal static Bitmap save_all => Blank;
        internal static Bitmap stop => Blank;
        internal static Bitmap symbol_delete_icon => Blank;
    }
}
