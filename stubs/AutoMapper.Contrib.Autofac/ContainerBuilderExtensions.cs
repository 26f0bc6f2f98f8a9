// Stand-in for the AutoMapper.Contrib.Autofac.DependencyInjection package: only the member Galdetec calls.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;

namespace AutoMapper.Contrib.Autofac.DependencyInjection
{
    public static class ContainerBuilderExtensions
    {
        /// <summary>
        /// Registers the AutoMapper profiles found in the assemblies, and once, a MapperConfiguration
        /// built from every profile registered by all calls together, and the IMapper made from it.
        /// </summary>
        public static ContainerBuilder RegisterAutoMapper(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            builder.RegisterAssemblyTypes(assemblies)
                .AssignableTo<Profile>()
                .As<Profile>()
                .SingleInstance();

            builder.Register(context => new MapperConfiguration(configuration =>
                {
                    IEnumerable<Profile> profiles = context.Resolve<IEnumerable<Profile>>()
                        .GroupBy(profile => profile.GetType())
                        .Select(group => group.First());
                    foreach (Profile profile in profiles)
                    {
                        configuration.AddProfile(profile);
                    }
                }))
                .AsSelf()
                .As<IConfigurationProvider>()
                .SingleInstance()
                .IfNotRegistered(typeof(IConfigurationProvider));

            builder.Register(context =>
                {
                    IComponentContext scope = context.Resolve<IComponentContext>();
                    return context.Resolve<MapperConfiguration>().CreateMapper(scope.Resolve);
                })
                .As<IMapper>()
                .InstancePerLifetimeScope()
                .IfNotRegistered(typeof(IMapper));

            return builder;
        }
    }
}
