/*
 * One page of items with a total count, a remaining count and an offset.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;

public class PaginatedData<T>
{
    public List<T> Items { get; set; }

    public int TotalItems { get; set; }

    public int Remaining { get; set; }

    public int Offset { get; set; }
}
