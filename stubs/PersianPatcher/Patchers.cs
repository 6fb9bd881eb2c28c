// Stand-in for the Persian text plug-ins (UnityPersianPatcher and Farsi), both handing on to Starloop.PersianPatcher.Shaper.
namespace UnityPersianPatcher
{
    public static class PersianCharacterPatcher
    {
        public static string Patch(string text) { return Starloop.PersianPatcher.Shaper.Shape(text); }
    }
}

namespace Farsi
{
    public static class FarsiPatcher
    {
        // Callers give its lines in display order reversed (MissionManager) or turn them back afterwards (MultiLineTextView).
        public static string Convert(string text) { return Starloop.PersianPatcher.Shaper.Shape(text, true); }
    }
}
