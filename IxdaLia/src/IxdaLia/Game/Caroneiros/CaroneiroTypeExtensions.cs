/*
 * Looks up the localized text for the key "hikers." followed by the upper-cased enum name.
 */
namespace IxdaLia.Game.Caroneiros
{
    public static class CaroneiroTypeExtensions
    {
        public static string GetPrettyName(this CaroneiroType type)
        {
            return string.Format("hikers.{0}", type.ToString().ToUpper()).Localize();
        }
    }
}
