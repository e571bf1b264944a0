using System;

namespace TelsaLor.Client.BusinessLayer.Exceptions
{
	/// <summary>
	///   Exception de serviço inicializado incorretamente
	/// </summary>
	[Serializable]
	public class NotInitializedException : BaseBusinessException
	{
		/// <summary>
		///   Mensagem
		/// </summary>
		public override string Message
		{
			get { return "Não foi inicializado a instância do serviço!"; }
		}
	}
}
