// Does the desktop client's part, which can't run here (there is no COM): joins KNmPdiss to the
// application server, logs in, prints the server's date and what EjecutarSQL answers.
// Usage: Example.exe HOST PORT USER [SQL ...]
using System;
using System.Linq;
using KNmPdissBD;

namespace Example
{
	class Program
	{
		static int Main(string[] args)
		{
			using (var pdiss = new KNmPdiss())
			{
				pdiss.Set_Appserver(args[0], args[1]);
				object datos;
				string error;
				if (pdiss.ProgramLogin(new object[] { args[2] }, out datos, out error) == 1)
				{
					Console.WriteLine(error);
					return 1;
				}
				Console.WriteLine(pdiss.BuscarFechaServidor());
				pdiss.EjecutarSQL(args.Skip(3).Cast<object>().ToArray(), out datos, out error);
				Console.WriteLine(string.Join(" ", (object[])datos));
			}
			return 0;
		}
	}
}
