/*
 * Answers currency queries by passing a caller's predicate over stored currency entities straight
 * to the currency repository.
 */
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Collections.Generic;

namespace Galdetec.App.Managers
{
    public class CurrencyManager : ICurrencyManager
    {
        private readonly ICurrencyRepository _currencyRepository;

        public CurrencyManager(ICurrencyRepository currencyRepository)
        {
            _currencyRepository = currencyRepository;
        }

        /// <summary>
        /// The predicate runs on data entities, while the results come back as DTO currencies.
        /// </summary>
        public IEnumerable<Currency> GetCurrenciesBy(Func<Data.Entities.Currency, bool> specification)
        {
            return _currencyRepository.Select(specification);
        }
    }
}
