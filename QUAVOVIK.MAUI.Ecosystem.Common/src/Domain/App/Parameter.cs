/*
 * A named value held as three strings, with DataType labelling how Value is to be read and the
 * rest inherited from DomainBase.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class Parameter : DomainBase
{
    public string Name { get; set; }
    public string Value { get; set; }
    public string DataType { get; set; }
}
