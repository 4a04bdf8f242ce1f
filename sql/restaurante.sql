-- Tables and procedures of the restaurant program (Dalmacen, Dempleados, Dingredientes, Dplatos,
-- Dingdepla). Each procedure's first argument is the op-code the classes send:
-- 3 adds a row, 2 lists them all; ingredeplato(1) lists the ingredients of each dish.
CREATE DATABASE IF NOT EXISTS restaurante;
USE restaurante;

CREATE TABLE IF NOT EXISTS almacen (
    nro INT AUTO_INCREMENT PRIMARY KEY,
    nombre VARCHAR(50) NOT NULL,
    descripcion VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS empleados (
    ci VARCHAR(20) PRIMARY KEY,
    nombre VARCHAR(50) NOT NULL,
    apellido VARCHAR(50) NOT NULL,
    nross INT,
    telefono INT,
    movil INT
);

CREATE TABLE IF NOT EXISTS ingredientes (
    nro INT AUTO_INCREMENT PRIMARY KEY,
    nombre VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS platos (
    nro INT AUTO_INCREMENT PRIMARY KEY,
    precio INT NOT NULL,
    nombre VARCHAR(50) NOT NULL,
    tipo VARCHAR(30)
);

CREATE TABLE IF NOT EXISTS ingredeplato (
    plato INT NOT NULL REFERENCES platos (nro),
    ingrediente INT NOT NULL REFERENCES ingredientes (nro),
    PRIMARY KEY (plato, ingrediente)
);

DELIMITER //

CREATE OR REPLACE PROCEDURE almacen (IN a INT, IN pnro INT, IN b VARCHAR(255), IN c VARCHAR(255))
BEGIN
    IF a = 3 THEN
        INSERT INTO almacen (nombre, descripcion) VALUES (b, c);
    ELSEIF a = 2 THEN
        SELECT nro, nombre, descripcion FROM almacen ORDER BY nro;
    END IF;
END //

CREATE OR REPLACE PROCEDURE empleados (IN a INT, IN pnro VARCHAR(255), IN nom VARCHAR(255), IN ape VARCHAR(255),
                                       IN pnross INT, IN tel INT, IN cel INT)
BEGIN
    IF a = 3 THEN
        INSERT INTO empleados (ci, nombre, apellido, nross, telefono, movil) VALUES (pnro, nom, ape, pnross, tel, cel);
    ELSEIF a = 2 THEN
        SELECT ci, nombre, apellido, nross, telefono, movil FROM empleados ORDER BY ci;
    END IF;
END //

CREATE OR REPLACE PROCEDURE ingredientes (IN a INT, IN pnro INT, IN b VARCHAR(255))
BEGIN
    IF a = 3 THEN
        INSERT INTO ingredientes (nombre) VALUES (b);
    ELSEIF a = 2 THEN
        SELECT nro, nombre FROM ingredientes ORDER BY nro;
    END IF;
END //

CREATE OR REPLACE PROCEDURE platos (IN a INT, IN pnro INT, IN pre INT, IN b VARCHAR(255), IN tip VARCHAR(255))
BEGIN
    IF a = 3 THEN
        INSERT INTO platos (precio, nombre, tipo) VALUES (pre, b, tip);
    ELSEIF a = 2 THEN
        SELECT nro, precio, nombre, tipo FROM platos ORDER BY nro;
    END IF;
END //

CREATE OR REPLACE PROCEDURE ingredeplato (IN a INT)
BEGIN
    IF a = 1 THEN
        SELECT p.nombre AS plato, i.nombre AS ingrediente
        FROM ingredeplato ip
        JOIN platos p ON p.nro = ip.plato
        JOIN ingredientes i ON i.nro = ip.ingrediente
        ORDER BY p.nombre, i.nombre;
    END IF;
END //

DELIMITER ;

CREATE USER IF NOT EXISTS 'restaurante'@'localhost' IDENTIFIED BY 'clave';
CREATE USER IF NOT EXISTS 'restaurante'@'127.0.0.1' IDENTIFIED BY 'clave';
GRANT ALL PRIVILEGES ON restaurante.* TO 'restaurante'@'localhost';
GRANT ALL PRIVILEGES ON restaurante.* TO 'restaurante'@'127.0.0.1';
