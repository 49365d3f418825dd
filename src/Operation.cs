/// <summary>
/// Logical operators for combining boolean results, including the negated NAND and NOR.
/// </summary>
public enum Operation
{
    AND,
    OR,
    XOR,
    NAND,
    NOR
}
