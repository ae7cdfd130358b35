/*
 * Entity ids with explicit values, so reordering members never changes an id.
 */
namespace FenriNex
{
    public enum EntityId
    {
        Enemy = 200001,

        hpEmy0 =200002,
        hpEmy1 =200003,

        effect1 = 201001,
    }
}
