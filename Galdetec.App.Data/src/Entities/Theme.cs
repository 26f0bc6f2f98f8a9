/*
 * Theme with an Id and a list of style properties that sqlite-net does not store.
 */
using System.Collections.Generic;
using AutoMapper;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class Theme : IDataEntity
	{
        public int Id { get; set; }

        [Ignore]
        public IList<StyleProperty> StylesProperties { get; set; }
    }
}
