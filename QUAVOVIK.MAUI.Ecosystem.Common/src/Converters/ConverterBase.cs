/*
 * Maps a paginated DTO page to a domain PaginatedData, converting each item with a caller-supplied
 * function and copying the paging counters unchanged.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters;

internal class ConverterBase
{
    protected static PaginatedData<TDomain>? ConvertPaginatedData<TDomain, TDto>(PaginatedDataDTO<TDto> paginatedData, Func<TDto, TDomain> convertMethod)
    {
        // A null page gives null, but a non-null page whose Items is null throws when Select runs.
        if (paginatedData is null) { return null; }

        return new PaginatedData<TDomain>
        {
            Items = paginatedData.Items.Select(convertMethod).ToList(),
            TotalItems = paginatedData.TotalItems,
            Remaining = paginatedData.Remaining,
            Offset = paginatedData.Offset
        };
    }
}
