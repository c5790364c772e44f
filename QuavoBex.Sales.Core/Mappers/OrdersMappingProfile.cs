/*
 * AutoMapper profile that defines how a bag item from the UI becomes an order item.
 */
using System;
using QuavoBex.Sales.Core.Models;
using AutoMapper;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Mappers
{
	public class OrdersMappingProfile : Profile
	{
		public OrdersMappingProfile()
		{
			// Maps ProductTitle, ProductQuantity and ProductPrice onto Name, Quantity and Price,
			// and copies AddedDate. Other members fall back to AutoMapper's same-name matching.
			// The map is registered in the constructor, which runs when the profile is added to an
			// AutoMapper configuration.
			CreateMap<BagOrderItemUIModel, OrderItem>()
				.ForMember(des => des.Name, opt => opt.MapFrom(src => src.ProductTitle))
				.ForMember(des => des.Quantity, opt => opt.MapFrom(src => src.ProductQuantity))
				.ForMember(des => des.Price, opt => opt.MapFrom(src => src.ProductPrice))
				.ForMember(des => des.AddedDate, opt => opt.MapFrom(src => src.AddedDate));
		}

		private decimal GetPriceFromString(string priceStr, string currency)
		{
			decimal price;

			if (string.IsNullOrEmpty(priceStr))
				return decimal.Zero;

			if (!string.IsNullOrEmpty(currency))
			{
				if (decimal.TryParse(priceStr.Replace(currency, ""), out price))
				{
					return price;
				}
			}
			
			if (decimal.TryParse(priceStr, out price))
			{
				return price;
			}
			else
			{
                return decimal.Zero;
			}
		}
	}
}
