/*
 * Value types a data entry can hold: integer, boolean, float or string.
 */
namespace FlowDirector.Data
{
    public enum DataType
    {
        INT,
        BOOL,
        FLOAT,
        STRING
    }
}
