/*
 * Plain data holder for a menu's option count, title and text lines.
 */
namespace ValvaRio
{
    class Menu
    {
        public int options;
        public string title;
        public string[] text;

        public Menu() { }
    }
}
