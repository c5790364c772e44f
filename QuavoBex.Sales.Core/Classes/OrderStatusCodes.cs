/*
 * Turns byte order status codes into display text and lists the codes counted as success; both
 * read OrderStatusEnum, so the enum and the table must stay in step.
 */
using System;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Classes
{
	public class OrderStatusCodes
	{
		private static Dictionary<byte, string> _orderStatusList = new Dictionary<byte, string>
		{
			{(byte)OrderStatusEnum.failed, "Failed" },
			{(byte)OrderStatusEnum.waiting, "Waiting" },
			{(byte)OrderStatusEnum.succeeded, "Succeeded" },
			{(byte)OrderStatusEnum.in_kitchen, "In kitchen" },
			{(byte)OrderStatusEnum.ready_for_collection, "Ready for collection" },
			{(byte)OrderStatusEnum.collected, "Collected" }
		};

		public static List<byte> GetOrderSuccessStatusCode()
		{
			return new List<byte>
			{
				(byte)OrderStatusEnum.succeeded,
				(byte)OrderStatusEnum.in_kitchen,
				(byte)OrderStatusEnum.ready_for_collection,
				(byte)OrderStatusEnum.collected
			};
		}

		public static string GetOrderStatus(byte? status)
		{
			string result = string.Empty;

			// A null status is treated as waiting, so it returns "Waiting".
			if (!status.HasValue)
				status = (byte)OrderStatusEnum.waiting;

			_orderStatusList.TryGetValue(status.Value, out result);

			// Upper-cases the first letter; an unknown code leaves result null, so both parts are
			// null and Concat returns an empty string.
			return string.Concat(result?[0].ToString().ToUpper(), result?.Substring(1));
		}
	}
}
