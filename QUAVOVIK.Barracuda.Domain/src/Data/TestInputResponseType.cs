namespace QUAVOVIK.Barracuda.Domain.Data;

/// <summary>
/// Byte-sized choice of outputs that answer a test. Values 0 to 6 number the R1/R2/R3 combinations
/// in sequence rather than as bit flags, and 7 means none.
/// </summary>
public enum TestInputResponseType : byte
{
    R1 = 0,
    R2 = 1,
    R1R2 = 2,
    R3 = 3,
    R1R3 = 4,
    R2R3 = 5,
    R1R2R3 = 6,
    NoResponse = 7,
    Output1 = R1,
    Output2 = R2,
    Output1Output2 = R1R2,
    OutputAuxiliary = R3,
    Output3 = R3,
    Output1OutputAuxiliary = R1R3,
    Output2OutputAuxiliary = R2R3,
    Output1Output2OutputAuxiliary = R1R2R3,
    None = NoResponse,
    Staandard = 16,
}
