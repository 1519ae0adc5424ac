namespace Wellarix.BrilaTra.Common.Calculate {
}
