/*
 * Process-wide singleton that gives access to one shared settler database.
 */
namespace ElleLia.VF.Settlement.Factory.Data
{
    public class Game
    {
        public static Game Instance { get; } = new Game();

        public SettlerDatabase SettlerDatabase { get; } = new SettlerDatabase();
    }
}
