namespace WebApi.Decoder
{
	/// <summary>
	/// Base of the decoder factory: a name resolves to a function that wraps a raw response.
	/// </summary>
	public abstract class Base
	{
		public delegate object GenerateFunction(object json);

		protected abstract GenerateFunction	getGenerateFunction(string	name);

		public abstract void	remove(string	name);
	}
}
