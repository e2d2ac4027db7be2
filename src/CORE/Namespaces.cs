/*
 * Namespaces that files name in their using lines but whose contents this project does not use.
 */
namespace Stores
{
}

namespace CORE.Utilites
{
}

namespace CORE.Data
{
}

namespace CORE.Pool
{
}
