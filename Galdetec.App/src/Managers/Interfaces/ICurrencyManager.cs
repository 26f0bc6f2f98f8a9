/*
 * Declares currency lookup using a predicate over the data entity, returning currency DTOs.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;
using FoundationEntities = Galdetec.App.Data.Entities;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ICurrencyManager
    {
        IEnumerable<Currency> GetCurrenciesBy(System.Func<FoundationEntities.Currency, bool> specification);
    }
}
